/*
 * Turns a borehole's static or dynamic probe data into printable reports. Each method pairs a
 * drawer type with a matching CreatePrintingReport and runs it through CreateReportCommand. The
 * Show methods open their own preview on a host form. The Append methods add pages to a report the
 * caller already holds, using CreatePrintingReport's second constructor.
 */
using DRARARO_Profile;
using DRARARO_Reporting.BorehollReports;
using DRARARO_Drawer.GraphicalFormBuilders;
using DRARARO_Utils.UIServices;

namespace TorroDex.GraphicalFormBuilders
{
    public class ProbesGraphicCreator
    {
        public void ShowReport(Boreholl boreholl, Form host)
        {
            // The one-argument CreatePrintingReport constructor leaves its target report empty, so
            // the result is shown as a separate preview.
            var command = new CreateReportCommand<StaticProbesDrawer>(boreholl, new CreatePrintingReport<Boreholl, StaticProbesDrawer, StaticProbesReport>(boreholl), host);
            command.Execute();
        }

        public void AppendStaticProbesPagesToReport(Boreholl boreholl, XtraReport report)
        {
            // The same report is given to the inner printing command and to the outer command, and
            // the static-probe pages are appended to it.
            var command = new CreateReportCommand<StaticProbesDrawer>(boreholl,
                                                     new CreatePrintingReport<Boreholl, StaticProbesDrawer, StaticProbesReport>(boreholl, report), report);
            command.Execute();
        }

        public void AppendDynamicProbesPagesToReport(Boreholl boreholl, XtraReport report)
        {
            // Same as the static version but with the dynamic probe drawer and report, so calling
            // both adds both sets of pages to one report.
            var command = new CreateReportCommand<DynamicProbesDrawer>(boreholl,
                                                      new CreatePrintingReport<Boreholl, DynamicProbesDrawer, DynamicProbesReport>(boreholl, report), report);
            command.Execute();
        }

        public void ShowDynamicProbes(Boreholl boreholl, Form host)
        {
            var command = new CreateReportCommand<DynamicProbesDrawer>(boreholl,
                                                     new CreatePrintingReport<Boreholl, DynamicProbesDrawer, DynamicProbesReport>(boreholl),
                                                     host);
            command.Execute();
        }
    }
}
