/*
 * Base for named commands, whose Execute only delegates to the subclass's ExecuteCore. Also holds
 * a report command that gives a print command a fresh drawer of type TB and runs it.
 */
namespace DRARARO_Drawer.Commands;

public abstract class Command(string name)
{
    public string Name { get; } = name;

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

    public CreateReportCommand(IGeoEntity entity, IEntityDrawCommand printCommand, object hostOrReport)
        : base("CreateReport")
    {
        this.printCommand = printCommand;
    }

    protected override void ExecuteCore()
    {
        // A new drawer for every run, so no Scale from an earlier run carries over.
        printCommand.EntityDrawer = new TB();
        printCommand.Execute();
    }
}
