/*
 * Opens the city map in different modes: showing borehole results, choosing holes for a result or
 * fund-out, printing sample holes, showing or creating profiles, and drawing iso-lines and soil
 * maps. Each method sets up a map command, attaches the openInfo callback given to the
 * constructor, and runs it. Every command gets the same print callback, which shows an
 * empty-template map report. Several methods catch any exception, write it to the error log and
 * show a warning asking the user to contact support.
 */
using DRARARO_Drawer.Commands.City;

namespace TorroDex.GraphicalFormBuilders
{
    public class CityMapLoader
    {
        /// <summary>
        /// Handed to each map command so it can open the details of a borehole result when the map
        /// asks for them.
        /// </summary>
        private readonly Action<BorehollOrderResultInfo> openInfo;

        public CityMapLoader(Action<BorehollOrderResultInfo> openInfo)
        {
            this.openInfo = openInfo;
        }

        /// <summary>
        /// Passed to each map command as its print action. It builds a PrintMapEmptyReport with no
        /// request number.
        /// </summary>
        private readonly Action<Paper, string, List<Image>, string> showPrintReport = CreateEmptyReport.ShowReport;

        public void ShowBorehollOnMap(Form host, List<BorehollOrderResultInfo> entitiesInfos)
        {
            // Uses an empty profile list, so only the holes are shown.
            ShowBorehollOnMap(host, entitiesInfos, new List<Profile>());
        }

        public void ShowBorehollOnMap(Form host, List<BorehollOrderResultInfo> entitiesInfos, List<Profile> profiles)
        {
            var command = new OpenCityMapShowBoreholl(host, showPrintReport)
                              {
                                  BorehollsOrderResults = entitiesInfos,
                                  OpenInfo = openInfo
                              };
            // Removes duplicate borehole ids while keeping the order in which they first appear.
            // For example, results for holes 5, 3 and 5 give [5, 3]. The full result list,
            // duplicates included, still goes to the command through BorehollsOrderResults.
            var ids = new List<int>(entitiesInfos.Count);
            foreach (var info in entitiesInfos)
            {
                if (!ids.Contains(info.BorehollId))
                {
                    ids.Add(info.BorehollId);
                }
            }
            // The unique ids and the profiles must be set before Execute, which is the call that
            // opens the map.
            command.SetEntitiesInfo(ids, profiles);
            command.Execute();
        }

        public void ShowBorehollsProfilesToReport(Form host, int ordId, List<Profile> profiles)
        {
            try
            {
                // Exceptions thrown while building or running this command are logged and then
                // turned into a user warning, so they do not reach the caller.
                var command = new ShowBorehollsProfileToReport(host, showPrintReport);
                command.SetInfo(ordId, profiles);
                command.Execute();
            }
            catch (Exception exc)
            {
                new ErrorLog().LogError(exc);
                ShowMessage.ShowWarning("Произошла ошибка при подготовке данных для карты отчета."
                                       + Environment.NewLine +
                                       "Обратитесь в службу поддержки.");
            }
        }

        public void ShowBorehollsToSelect(Form host, Action<List<int>> handler, BorehollKind borehollKind)
        {
            var command = new OpenCityMapSelectBorehollsToAddToResult(host, showPrintReport, borehollKind);
            
            // Calls handler with the list of borehole ids the user picked on the map.
            command.BorehollsSelected += handler;
            command.OpenInfo = openInfo;
            command.Execute();
        }

        public void ShowBorehollsToSelect(Form host, FundOutInfo fundOut, Action<List<int>> handler, Action<int, string> saveHandler)
        {
            var command = new OpenCityMapSelectBorehollsToAddToFundOut(host, fundOut, showPrintReport);
            command.BorehollsSelected += handler;
            // Wraps the caller's two-argument saver so that the fund-out id is always passed along
            // with the string the command produces.
            command.SetSaver(str => saveHandler(fundOut.Id, str));
            command.OpenInfo = openInfo;
            // MinZoom is static, so setting it to 200 changes every instance of this command type,
            // not only the one built here.
            OpenCityMapSelectBorehollsToAddToFundOut.MinZoom = 200;
            command.Execute();
        }

        public void ShowMapPrintSampleBoreholls(Form host, FundOutInfo fundOut, Action<int, string> handler)
        {
            try
            {
                // Printing here uses the sample-report handler, which adds the fund-out's request
                // number and date to the report, instead of the empty-template print callback.
                var command = new OpenCityMapPrintSampleBoreholls(host, fundOut, showPrintReport, BorehollsSampleReport.ShowReportHandler(fundOut));
                command.OpenInfo = openInfo;
                command.SetSaver(str => handler(fundOut.Id, str));
                command.Execute();
            }
            catch (Exception exc)
            {
                new ErrorLog().LogError(exc);
                ShowMessage.ShowWarning("Произошла ошибка при выборе выработок."
                                       + Environment.NewLine +
                                       "Обратитесь в службу поддержки.");
            }
        }

        public void ShowProfile(Profile profile, Form host)
        {
            // Returns without opening the map when there is no profile or the profile has no
            // actual chains to draw.
            if (profile == null || profile.ActualChains.Count == 0)
            {
                return;
            }

            var command = new OpenCityMapShowProfile(host, showPrintReport) {OpenInfo = openInfo};
            command.SetProfile(profile);
            command.Execute();
        }

        public void CreateProfile(Form host, List<int> holeIds, Action<IEnumerable<KeyValuePair<int, int>>> addProfile)
        {
            var command = new OpenCityMapCreateProfile(host, showPrintReport, addProfile) {OpenInfo = openInfo};
            // Preselects the given holes before the map opens. addProfile is given id pairs when a
            // profile is created.
            command.Select(holeIds);
            command.Execute();
        }

        public void ShowIsoLines(List<Hole> holes, List<ProfileInfo> profiles, Form host)
        {
            try
            {
                var command = new ShowIsoLinesCityMapCommand(host, holes, profiles, showPrintReport) {OpenInfo = openInfo};
                command.Execute();
            }
            catch (Exception exc)
            {
                new ErrorLog().LogError(exc);
                ShowMessage.ShowWarning("Произошла ошибка при построении изолиний."
                                       + Environment.NewLine +
                                       "Обратитесь в службу поддержки.");
            }
        }

        public void ShowSoilsMap(Dictionary<int, List<Hole>> depthsData, double depth, List<ProfileInfo> profiles, Form host)
        {
            try
            {
                // depth picks the level shown, and depthsData groups holes under integer keys. Any
                // failure is logged and shown as a warning.
                var command = new ShowSoilsMapOnCityMapCommand(host, depthsData, depth, profiles, showPrintReport) { OpenInfo = openInfo };
                command.Execute();
            }
            catch (Exception exc)
            {
                new ErrorLog().LogError(exc);
                ShowMessage.ShowWarning("Произошла ошибка при построении карты распределения грунтов."
                                       + Environment.NewLine +
                                       "Обратитесь в службу поддержки.");
            }
        }
    }
}
