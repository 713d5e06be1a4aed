using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraPrinting;
using DRARARO_Domain.GeoEntities;
using DRARARO_Reporting.Common;
using DRARARO_Utils.PrintServices;

namespace DRARARO_Reporting.BorehollReports
{
    public interface IEntityReport<T>
    {
        List<Page> Pages { get; }

        void BindData(T entity, Image image, string scale);

        void CreateDocument();

        void ShowPreview();
    }

    public abstract class BorehollImageReport : PrintMapEmptyReport, IEntityReport<Boreholl>
    {
        private readonly string title;

        protected BorehollImageReport(string title)
            : base(Paper.A4, "")
        {
            this.title = title;
        }

        public void BindData(Boreholl boreholl, Image image, string scale) => BindData(new List<Image> { image }, scale, title + boreholl.Name);
    }

    public class StaticProbesReport : BorehollImageReport
    {
        public StaticProbesReport()
            : base("Статическое зондирование, скважина ")
        {
        }
    }

    public class DynamicProbesReport : BorehollImageReport
    {
        public DynamicProbesReport()
            : base("Динамическое зондирование, скважина ")
        {
        }
    }

    public class GeoColumnReport : BorehollImageReport
    {
        public GeoColumnReport()
            : base("Геологическая колонка, скважина ")
        {
        }
    }

    public class ProfileReport : PrintMapEmptyReport
    {
        public ProfileReport(Paper paper, string printerName)
            : base(paper, printerName)
        {
        }

        public void BindData(List<Image> images, string[] scales)
        {
            for (var i = 0; i < images.Count; i++)
            {
                BindData(new List<Image> { images[i] }, scales[i], "");
            }
        }
    }
}
