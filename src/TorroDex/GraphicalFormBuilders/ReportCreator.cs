/*
 * Shows a report for a Boreholl over a host form by building a CreateReportCommand for
 * GeoColumnReportBuilder and executing it at once.
 */
using DRARARO_Drawer.GraphicalFormBuilders;
using DRARARO_Reporting;
using DRARARO_Reporting.BorehollReports;
using DRARARO_Utils.UIServices;

namespace TorroDex.GraphicalFormBuilders
{
    public class ReportCreator
    {
        public void ShowReport(Boreholl boreholl, Form host)
        {
            // The same Boreholl is passed to both the command and its CreatePrintingReport.
            new CreateReportCommand<GeoColumnReportBuilder>(boreholl, new CreatePrintingReport<Boreholl, GeoColumnReportBuilder, GeoColumnReport>(boreholl), host)
                .Execute();
        }
    }
}
