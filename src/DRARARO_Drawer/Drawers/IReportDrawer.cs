/*
 * Contract for drawers that render an entity to an image. Scale holds meaningful text once Draw
 * has run.
 */
namespace DRARARO_Drawer.Drawers;

public interface IReportDrawer
{
    string Scale { get; }

    Image Draw(IGeoEntity entity);
}
