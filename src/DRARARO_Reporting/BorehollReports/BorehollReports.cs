/*
 * Reports that show one boreholl image, or a series of profile images, each with its scale. The
 * boreholl reports share a BindData that heads the page with the boreholl name. Their three
 * subclasses differ only by type, which CreateReport uses to pick one.
 */
using DevExpress.XtraPrinting;

namespace DRARARO_Reporting.BorehollReports;

public interface IEntityReport<T>
{
    List<Page> Pages { get; }

    void BindData(T entity, Image image, string scale);

    void CreateDocument();

    void ShowPreview();
}

public abstract class BorehollImageReport() : PrintMapEmptyReport(Paper.A4, ""), IEntityReport<Boreholl>
{
    /// <summary>
    /// Always A4 with an empty printer name.
    /// </summary>
    public void BindData(Boreholl boreholl, Image image, string scale) => BindData([image], scale, "Скважина " + boreholl.Name);
}

public class StaticProbesReport : BorehollImageReport
{
}

public class DynamicProbesReport : BorehollImageReport
{
}

public class GeoColumnReport : BorehollImageReport
{
}

public class ProfileReport(Paper paper, string printerName) : PrintMapEmptyReport(paper, printerName)
{
    public void BindData(List<Image> images, string[] scales)
    {
        // scales needs at least as many entries as images, since each image gets its own caption
        // and scale row.
        for (var i = 0; i < images.Count; i++)
        {
            BindData([images[i]], scales[i], "");
        }
    }
}
