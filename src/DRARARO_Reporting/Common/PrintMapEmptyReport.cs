namespace DRARARO_Reporting.Common;

public class PrintMapEmptyReport : XtraReport
{
    public PrintMapEmptyReport(Paper paper, string printerName)
    {
        PaperKind = (PaperKind)paper;
        PrinterName = printerName;
    }

    public void BindData(List<Image> images, string scale, string text)
    {
        AddRow(text);
        foreach (var image in images)
        {
            AddRow(image);
        }
        AddRow("Масштаб " + scale);
    }
}
