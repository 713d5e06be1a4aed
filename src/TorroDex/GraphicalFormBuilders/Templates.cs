/*
 * Supplies print callbacks for city map commands. Each callback binds the map images and scale to
 * a report for the chosen paper and printer and opens a preview. The empty template passes an
 * empty request number, while the sample report passes the fund-out's request number with its
 * date.
 */
using DRARARO_Reporting.Passports;

namespace TorroDex.GraphicalFormBuilders
{
    public class CreateEmptyReport
    {
        public static Action<Paper, string, List<Image>, string> ShowReportHandler()
        {
            // Wraps ShowReport in a new delegate with the same signature that map commands expect.
            return (paper, printerName, images, scale) => ShowReport(paper, printerName, images, scale);
        }

        public static void ShowReport(Paper paper, string printerName, List<Image> images, string scale)
        {
            var report = new PrintMapEmptyReport(paper, printerName);
            report.BindData(images, scale, "");
            report.ShowPreview();
        }

    }

    public class BorehollsSampleReport
    {
        public static Action<Paper, string, List<Image>, string> ShowReportHandler(FundOutInfo fundOut)
        {
            // The lambda captures fundOut, so ReqNumberWithDate is read each time a print is made,
            // not when the handler is created.
            return (paper, printerName, images, scale) => ShowReport(paper, printerName, images, scale, fundOut.ReqNumberWithDate);
        }

        private static void ShowReport(Paper paper, string printerName, List<Image> images, string scale, string reqNumber)
        {
            // Uses CityMapReport, not the empty template, so the request number appears on the
            // printed sample map.
            var report = new CityMapReport(paper, printerName);
            report.BindData(images, scale, reqNumber);
            report.ShowPreview();
        }
    }
}
