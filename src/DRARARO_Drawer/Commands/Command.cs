using System.Windows.Forms;
using DevExpress.XtraReports.UI;
using DRARARO_Domain.GeoEntities;
using DRARARO_Drawer.Drawers;

namespace DRARARO_Drawer.Commands
{
    public abstract class Command
    {
        protected Command(string name)
        {
        }

        public void Execute() => ExecuteCore();

        protected abstract void ExecuteCore();
    }

    public interface IEntityDrawCommand
    {
        IReportDrawer EntityDrawer { get; set; }

        void Execute();
    }

    public class CreateReportCommand<TB> : Command
        where TB : IReportDrawer, new()
    {
        private readonly IEntityDrawCommand printCommand;

        public CreateReportCommand(IGeoEntity entity, IEntityDrawCommand printCommand, Form host)
            : base("CreateReport")
        {
            this.printCommand = printCommand;
        }

        public CreateReportCommand(IGeoEntity entity, IEntityDrawCommand printCommand, XtraReport report)
            : this(entity, printCommand, (Form)null)
        {
        }

        protected override void ExecuteCore()
        {
            printCommand.EntityDrawer = new TB();
            printCommand.Execute();
        }
    }
}
