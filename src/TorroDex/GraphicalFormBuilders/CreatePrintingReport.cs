/*
 * Map command that draws a geo entity into an image with a report drawer and puts that image into
 * an XtraReport of type TR. The report is either previewed on its own or its pages are appended to
 * a report the caller already has. The constructor chosen decides which happens and also the
 * command name passed to the base class. Any exception is shown as a warning and logged instead of
 * being thrown.
 */
using DRARARO_Reporting.BorehollReports;
using DRARARO_Reporting.BorehollReports.Commands;
using DRARARO_Utils.UIServices;

namespace TorroDex.GraphicalFormBuilders
{
    internal class CreatePrintingReport<T, TB, TR> : Command, IEntityDrawCommand
        where T : IGeoEntity
        where TB : IReportDrawer
        where TR : IEntityReport<T>
    {
        private readonly T entity;
        /// <summary>
        /// Null when the first constructor is used. ExecuteCore checks it to choose between
        /// previewing and appending.
        /// </summary>
        private readonly XtraReport report;

        public CreatePrintingReport(T entity)
            : base("PrintGeoColumn")
        {
            this.entity = entity;
        }

        public CreatePrintingReport(T entity, XtraReport report)
            : base("AppendPrintGeoColumn")
        {
            this.entity = entity;
            this.report = report;
        }

        protected override void ExecuteCore()
        {
            try
            {
                // Reads EntityDrawer at execution time, so the drawer has to be assigned before
                // Execute is called.
                var imageCreator = new ReportImageCreator<T, TB>(entity, EntityDrawer);
                var image = imageCreator.GenerateImage();
                // The image creator is passed in as well as the image because its Scale is bound
                // into the report.
                var reportBuilder = CreateReport(imageCreator, image);
                reportBuilder.Execute();
            }
            catch (Exception exc)
            {
                ShowMessage.ShowWarning("Произошла ошибка при печати графика."
                        + Environment.NewLine +
                        "Обратитесь в службу поддержки.");
                new ErrorLog().LogError(exc);
            }
        }

        private CreateReport<T, TR> CreateReport(ReportImageCreator<T, TB> imageCreator, Image image)
        {
            if (report == null)
            {
                // Standalone mode binds the entity, the image and the scale, then opens a preview.
                return new CreateReport<T, TR>(r =>
                                                   {
                                                       r.BindData(entity, image, imageCreator.Scale);
                                                       r.ShowPreview();
                                                   });
            }
            return new CreateReport<T, TR>(r =>
                                               {
                                                   r.BindData(entity, image, imageCreator.Scale);
                                                   // Append mode generates the document without a
                                                   // preview and copies its pages to the end of the
                                                   // caller's report.
                                                   r.CreateDocument();
                                                   report.Pages.AddRange(r.Pages);
                                               });
        }

        public IReportDrawer EntityDrawer { get; set; }
    }
}
