/*
 * A report set to a paper and a printer, whose BindData adds a caption row, one row per image and
 * a scale row.
 */
namespace DRARARO_Reporting.Common;

public class PrintMapEmptyReport : XtraReport
{
    public PrintMapEmptyReport(Paper paper, string printerName)
    {
        // Paper is converted to PaperKind by its number.
        PaperKind = (PaperKind)paper;
        PrinterName = printerName;
    }

    public void BindData(List<Image> images, string scale, string text)
    {
        AddRow(text);
        images.ForEach(image => AddRow(image));
        AddRow("Масштаб " + scale);
    }
}
