/*
 * Builds acceptance, fund-out register and inventory reports from the data passed in, then
 * previews them or exports them to an XLS file. The acceptance report first gets sender and
 * receiver details from a static cache, which is filled from system settings on the first call and
 * reused after that. It then appends the nameplate pages to its own pages, so one preview shows
 * both documents.
 */
using DRARARO_Reporting.Acts;
using PostSharp.Aspects;
using DRARARO_Utils.UIServices;

namespace TorroDex.GraphicalFormBuilders
{
    public class ActsCreator
    {
        /// <summary>
        /// Holds the sender and receiver values for the rest of the process once they have been
        /// loaded, so changes to the settings made after the first load are not seen.
        /// </summary>
        private static AcceptanceInfo acceptanceInfo;

        /// <summary>
        /// Copies the cached sending and receiving organisations and users onto info and overwrites
        /// any values the caller set.
        /// </summary>
        private static void GetSendingReceivingInfo(AcceptanceInfo info)
        {
            // Reads the four system settings only on the first call. Because of the "as string"
            // casts, a setting value that is not a string becomes null instead of throwing.
            if (acceptanceInfo == null)
            {
                var receivingOrganization = CommonUtils.GetSystemSettingRow("ReceivingOrganization")["val_str"] as string;
                var receivingUser = CommonUtils.GetSystemSettingRow("ReceivingUser")["val_str"] as string;
                var sendingOrganization = CommonUtils.GetSystemSettingRow("SendingOrganization")["val_str"] as string;
                var sendingUser = CommonUtils.GetSystemSettingRow("SendingUser")["val_str"] as string;
                acceptanceInfo = new AcceptanceInfo
                                     {
                                         ReceivingOrganization = receivingOrganization,
                                         ReceivingUser = receivingUser,
                                         SendingOrganization = sendingOrganization,
                                         SendingUser = sendingUser,
                                         AcceptanceDate = DateTime.Today
                                     };
            }
            info.ReceivingOrganization = acceptanceInfo.ReceivingOrganization;
            info.ReceivingUser = acceptanceInfo.ReceivingUser;
            info.SendingOrganization = acceptanceInfo.SendingOrganization;
            info.SendingUser = acceptanceInfo.SendingUser;
        }

        [LongAction]
        public static void CreateAcceptanceReport(AcceptanceInfo info)
        {
            // Runs before BindData so the report is bound with the sender and receiver fields
            // already filled.
            GetSendingReceivingInfo(info);

            var report = new AcceptanceReport();
            report.BindData(info);
            // The acceptance document has to be generated here so its Pages collection exists
            // before the nameplate pages are added to it.
            report.CreateDocument();
            var nameplates = new InventoryNameplates();
            nameplates.BindData(info.OrdId);
            // Generates the nameplate pages, which are built from the order id alone, so that they
            // can be moved into the acceptance report.
            nameplates.CreateDocument();

            // Places the nameplate pages after the acceptance pages, giving one combined document
            // for the preview.
            report.Pages.AddRange(nameplates.Pages);

            report.ShowPreview();
        }

        [LongAction]
        public static void CreateFundOutReestrReport(FundOutInfo fundOut, DataTable holes, DataTable staticProbes, DataTable dynamicProbes)
        {
            var report = new FundOutsReestr();
            report.BindData(fundOut, holes, staticProbes, dynamicProbes);

            report.ShowPreview();
        }

        [LongAction]
        public static void ExportFundOutReestrReport(string fileName, FundOutInfo fundOut, DataTable holes, DataTable staticProbes, DataTable dynamicProbes)
        {
            // Uses the same binding as the preview path, so the exported XLS file matches what
            // CreateFundOutReestrReport would show.
            var report = new FundOutsReestr();
            report.BindData(fundOut, holes, staticProbes, dynamicProbes);

            report.ExportToXls(fileName);
        }

        public static void CreateInventoryReport(InventoryInfo inventoryInfo,
                                                          DataTable holes,
                                                          DataTable staticProbes,
                                                          DataTable dynamicProbes,
                                                          DataTable stampTest,
                                                          DataTable hydgeoTest,
                                                          DataTable pressioTest)
        {
            var report = new InventoryReport();
            report.BindData(inventoryInfo, holes, staticProbes, dynamicProbes, stampTest, hydgeoTest, pressioTest);
            report.ShowPreview();
        }
    }
}
