/*
 * Thin wrappers: one renders an entity with a given drawer and reads the scale afterwards, the
 * other creates a new TR report and hands it to an action.
 */
namespace DRARARO_Reporting.BorehollReports.Commands;

public class ReportImageCreator<T, TB>(T entity, IReportDrawer drawer)
    where T : IGeoEntity
{
    /// <summary>
    /// Meaningful only after GenerateImage, because drawers set the scale while drawing.
    /// </summary>
    public string Scale => drawer.Scale;

    public Image GenerateImage() => drawer.Draw(entity);
}

public class CreateReport<T, TR>(Action<TR> action) : Command("CreateReport")
    where TR : IEntityReport<T>
{
    protected override void ExecuteCore() => action(Activator.CreateInstance<TR>());
}
