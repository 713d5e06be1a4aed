/*
 * Runs a profile-building command and previews the images it returns as a ProfileReport.
 */
using DRARARO_Profile;
using DRARARO_Reporting.BorehollReports;

namespace TorroDex.GraphicalFormBuilders
{
    public class ProfileCreator
    {
        public void Create(Profile profile, Form host)
        {
            new CreateProfileCommand(profile, ShowReport).Execute();
        }

        /// <summary>
        /// Given to CreateProfileCommand as its output action. It takes one scale string per image,
        /// unlike the map print callbacks, which take a single scale.
        /// </summary>
        public static void ShowReport(Paper paper, string printerName, List<Image> images, string[] scales)
        {
            var report = new ProfileReport(paper, printerName);
            report.BindData(images, scales);
            report.ShowPreview();
        }
    }
}
