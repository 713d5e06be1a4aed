using System;
using System.Drawing;
using DRARARO_Domain.GeoEntities;
using DRARARO_Drawer.Commands;
using DRARARO_Drawer.Drawers;

namespace DRARARO_Reporting.BorehollReports.Commands
{
    public class ReportImageCreator<T, TB>
        where T : IGeoEntity
        where TB : IReportDrawer
    {
        private readonly T entity;
        private readonly IReportDrawer drawer;

        public ReportImageCreator(T entity, IReportDrawer drawer)
        {
            this.entity = entity;
            this.drawer = drawer;
        }

        public string Scale => drawer.Scale;

        public Image GenerateImage() => drawer.Draw(entity);
    }

    public class CreateReport<T, TR> : Command
        where TR : IEntityReport<T>
    {
        private readonly Action<TR> action;

        public CreateReport(Action<TR> action)
            : base("CreateReport")
        {
            this.action = action;
        }

        protected override void ExecuteCore() => action(Activator.CreateInstance<TR>());
    }
}
