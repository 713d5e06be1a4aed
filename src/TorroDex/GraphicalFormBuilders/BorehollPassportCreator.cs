/*
 * Builds one DevExpress report from Boreholl data and then previews, prints or exports it. Each
 * public method creates an empty XtraReport, calls CreateDocument, and passes the report to
 * ProcessBoreholl. ProcessBoreholl replaces null probe dictionaries with empty ones, then branches
 * on BorehollKind. Main Boreholls get pages from three passport subreports, while the two sounding
 * kinds get graph pages from ProbesGraphicCreator. The list overload of Create appends the pages
 * of every Boreholl, in list order, to a single report.
 */
using DevExpress.XtraPrinting;
using DRARARO_Reporting;
using DRARARO_Reporting.Passports;
using DRARARO_Utils.UIServices;

namespace TorroDex.GraphicalFormBuilders
{
    public class BorehollPassportCreator
    {
        [LongAction]
        public void Create(Boreholl boreholl, Dictionary<LabTypes, DataTable> labTables)
        {
            XtraReport report = new XtraReport();
            report.CreateDocument();
            ProcessBoreholl(boreholl, labTables, report);
            report.ShowPreview();
        }

        /// <summary>
        /// Writes a file to filePath only for ExportTypes.PDF.
        /// </summary>
        public void Export(Boreholl boreholl, Dictionary<LabTypes, DataTable> labTables, ExportTypes exportType, string filePath)
        {
            XtraReport report = new XtraReport();
            report.CreateDocument();
            ProcessBoreholl(boreholl, labTables, report);
            switch (exportType)
            {
                case ExportTypes.PDF:
                    report.ExportToPdf(filePath);
                    break;
            }
        }

        public void Print(Boreholl boreholl, Dictionary<LabTypes, DataTable> labTables)
        {
            XtraReport report = new XtraReport();
            report.CreateDocument();
            ProcessBoreholl(boreholl, labTables, report);
            report.Print();
        }

        [LongAction]
        public void Create(List<Boreholl> boreholls, Dictionary<int, Dictionary<LabTypes, DataTable>> labTables)
        {
            // The lab-table dictionary is looked up by boreholl.Id, so an Id missing from
            // labTables throws KeyNotFoundException and no preview is shown.
            XtraReport report = new XtraReport();
            report.CreateDocument();
            // Brackets all page appends between BeginUpdate and EndUpdate.
            report.BeginUpdate();
            foreach (Boreholl boreholl in boreholls)
            {
                ProcessBoreholl(boreholl, labTables[boreholl.Id], report);
            }
            report.EndUpdate();
            report.ShowPreview();
        }

        #region Privates
        private void ProcessBoreholl(Boreholl boreholl, Dictionary<LabTypes, DataTable> labTables, XtraReport report)
        {
            // These assignments change the caller's Boreholl, so later code can enumerate both
            // probe dictionaries without null checks.
            if (boreholl.LateralResistanceProbes == null)
                boreholl.LateralResistanceProbes = new Dictionary<double, double>();
            if (boreholl.HeadResistanceProbes == null)
                boreholl.HeadResistanceProbes = new Dictionary<double, double>();
            switch (boreholl.BorehollKind)
            {
                case BorehollKind.MainBorehollKind:
                    UpdatePassport(boreholl, labTables, report);
                    break;
                case BorehollKind.SimpleStaticSoundingBorehollKind:
                    AppendGraph(boreholl, report);
                    break;
                case BorehollKind.DynamicSoundingBorehollKind:
                    AppendGraph(boreholl, report);
                    break;
                // Any BorehollKind not listed above throws, so no pages are added for it.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static void AppendGraph(Boreholl boreholl, XtraReport report)
        {
            // The else-if chain repeats the kind switch in ProcessBoreholl, so for any other kind
            // nothing is appended.
            var probesGraphicCreator = new ProbesGraphicCreator();
            if (boreholl.BorehollKind == BorehollKind.SimpleStaticSoundingBorehollKind)
            {
                probesGraphicCreator.AppendStaticProbesPagesToReport(boreholl, report);
            }
            else if (boreholl.BorehollKind == BorehollKind.DynamicSoundingBorehollKind)
            {
                probesGraphicCreator.AppendDynamicProbesPagesToReport(boreholl, report);
            }
        }

        private void UpdatePassport(Boreholl boreholl, Dictionary<LabTypes, DataTable> labTables, XtraReport report)
        {
            // Each subreport binds and renders its own document first, because only its finished
            // Pages can be moved into the target report.
            var passportPage = new BorehollPassport();
            passportPage.BindData(boreholl, labTables);
            passportPage.CreateDocument();

            var layersPage = new BorehollPassportLayers();
            layersPage.BindData(boreholl, labTables);
            layersPage.CreateDocument();

            // Makes a new dictionary holding a copied Class5F29 table, so the edits below leave
            // the caller's dictionary and table unchanged. The passport and layers pages above
            // were already bound to the original data. This throws KeyNotFoundException if
            // Class5F29 is absent.
            labTables = new(labTables) { [LabTypes.Class5F29] = labTables[LabTypes.Class5F29].Copy() };
            DataTable f29Table = labTables[LabTypes.Class5F29];
            foreach (DataRow row in f29Table.Rows)
            {
                // Appends an asterisk to SS_DEEP only in rows whose col1010 text is exactly "156".
                // These marked rows are seen only by the probes page.
                if (row["col1010"].ToString() == "156")
                {
                    row["SS_DEEP"] = row["SS_DEEP"] + "*";
                }
            }

            var resistantPage = new BorehollPassportProbes();
            resistantPage.BindData(boreholl, labTables);
            resistantPage.CreateDocument();

            // Pages are appended in this order: passport, layers, probes.
            report.Pages.AddRange(passportPage.Pages);
            report.Pages.AddRange(layersPage.Pages);
            report.Pages.AddRange(resistantPage.Pages);
        }
        #endregion
    }
}
