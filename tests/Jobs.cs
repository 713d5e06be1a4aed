using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using DevExpress.XtraReports.UI;
using DRARARO_Domain.BusinessEntities;
using DRARARO_Domain.GeoEntities;
using DRARARO_Drawer.Commands.City;
using DRARARO_Reporting;
using DRARARO_Utils;
using DRARARO_Utils.Consts;
using DRARARO_Utils.Consts.Map.Geological;
using DRARARO_Utils.PrintServices;
using NPOI.HSSF.UserModel;
using PdfSharp.Pdf.IO;
using TorroDex.GraphicalFormBuilders;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TorroDex.Tests
{
    public class Jobs
    {
        private static readonly Form Host = new Form();
        private static readonly FundOutInfo FundOut = new FundOutInfo { Id = 5, ReqNumberWithDate = "R17" };
        private static readonly List<Image> Images = new List<Image> { new Bitmap(300, 200) };
        private static readonly CityMapLoader Loader = new CityMapLoader(null);

        private static Form Open(Action action)
        {
            var before = Application.OpenForms.Cast<Form>().ToList();
            action();
            return Application.OpenForms.Cast<Form>().Except(before).SingleOrDefault();
        }

        private static XtraReport Preview(Action action) => (XtraReport)Open(action).Tag;

        private static string Text(Action action) => string.Join("|", Preview(action).Rows.SelectMany(row => row));

        private static string Warning(Action action)
        {
            string text = null;
            var timer = new Timer { Interval = 100, Enabled = true };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                text = Application.OpenForms.Cast<Form>().Last().Text;
                Application.OpenForms.Cast<Form>().Last().Close();
            };
            action();
            return text;
        }

        private static Boreholl Boreholl(int id, BorehollKind kind = 0) => new Boreholl
        {
            Id = id, Name = "B" + id, BorehollKind = kind, X = 700 + 300 * id, Y = 1800, Z = 150 - id,
            Layers = { new Layer { Bottom = 3, Soil = "clay" }, new Layer { Bottom = 9 + id, Soil = "sand" } },
            HeadResistanceProbes = new Dictionary<double, double> { [1] = 4, [5] = 12, [9] = 8 },
            LateralResistanceProbes = new Dictionary<double, double> { [1] = 40, [5] = 60, [9] = 90 }
        };

        private static DataTable Table(params string[] values)
        {
            var table = new DataTable();
            table.Columns.Add("SS_DEEP");
            table.Columns.Add("col1010");
            Array.ForEach(values, value => table.Rows.Add(value, value));
            return table;
        }

        private static Dictionary<LabTypes, DataTable> LabTables() => new Dictionary<LabTypes, DataTable> { [LabTypes.Class5F29] = Table("2", "156") };

        private static Profile Profile() => new Profile
        {
            Name = "I-I",
            ActualChains = { new ProfileChain { From = Boreholl(1), To = Boreholl(2) }, new ProfileChain { From = Boreholl(2), To = Boreholl(3) } }
        };

        private static Point At(Form map, Hole hole) => Point.Round(((CityMapCommand)map.Tag).ToScreen(hole));

        private static Point At(Form map, int id)
        {
            var row = CommonUtils.Data.Tables["boreholls"].Select("id = '" + id + "'")[0];
            return At(map, new Hole { X = double.Parse((string)row["x"]), Y = double.Parse((string)row["y"]) });
        }

        private static void Click(Form map, string click, params int[] ids)
        {
            var raise = typeof(Control).GetMethod(click, BindingFlags.NonPublic | BindingFlags.Instance);
            Array.ForEach(ids, id => raise.Invoke(map.Controls[0], new object[] { new MouseEventArgs(MouseButtons.Left, 1, At(map, id).X, At(map, id).Y, 0) }));
        }

        private static void Press(Form map, int button) => ((ToolStrip)map.Controls[1]).Items[button].PerformClick();

        private static Bitmap Printed(Form map) => (Bitmap)Preview(() => Press(map, 0)).Rows[1][0];

        private static int Colour(Bitmap image, Point point) => image.GetPixel(point.X, point.Y).ToArgb();

        [Fact]
        public void AcceptanceAct()
        {
            var report = Preview(() => ActsCreator.CreateAcceptanceReport(new AcceptanceInfo { OrdId = 42 }));
            Assert.Equal(new object[] { "Принял", "Городской геологический архив", "Архивариус Иванова А. П." }, report.Rows[2]);
            Assert.Contains("42", (string)report.Rows[0][0]);
            Assert.Equal(2, report.Pages.Count);
        }

        [Fact]
        public void FundOutRegister() => Assert.Matches(@"R17.*h\|h.*s\|s.*d\|d", Text(() => ActsCreator.CreateFundOutReestrReport(FundOut, Table("h"), Table("s"), Table("d"))));

        [Fact]
        public void FundOutRegisterToXls()
        {
            ActsCreator.ExportFundOutReestrReport("r.xls", FundOut, Table("h", "i"), Table(), Table());
            Assert.Equal("i", new HSSFWorkbook(File.OpenRead("r.xls")).GetSheetAt(0).GetRow(4).GetCell(1).StringCellValue);
        }

        [Fact]
        public void Inventory()
        {
            var text = Text(() => ActsCreator.CreateInventoryReport(new InventoryInfo { OrdId = 42 }, Table("t1"), Table("t2"), Table("t3"), Table("t4"), Table("t5"), Table("t6")));
            Assert.Matches(@"42.*t1\|t1.*t2\|t2.*t3\|t3.*t4\|t4.*t5\|t5.*t6\|t6", text);
        }

        [Fact]
        public void MainPassport()
        {
            var labTables = LabTables();
            Assert.Equal(3, Preview(() => new BorehollPassportCreator().Create(Boreholl(1), labTables)).Pages.Count);
            Assert.Equal("2|156*", string.Join("|", labTables[LabTypes.Class5F29].Rows.Cast<DataRow>().Select(row => row["SS_DEEP"])));
        }

        [Fact]
        public void PassportsOfEveryKindInOnePreview()
        {
            var boreholls = new[] { 0, 1, 2, 9 }.Select(kind => Boreholl(kind + 1, (BorehollKind)kind)).ToList();
            Assert.Equal(5, Preview(() => new BorehollPassportCreator().Create(boreholls, boreholls.ToDictionary(boreholl => boreholl.Id, boreholl => LabTables()))).Pages.Count);
        }

        [Fact]
        public void PassportToPdf()
        {
            new BorehollPassportCreator().Export(Boreholl(1), LabTables(), ExportTypes.PDF, "p.pdf");
            Assert.Equal(3, PdfReader.Open("p.pdf", PdfDocumentOpenMode.Import).PageCount);
        }

        [Fact]
        public void PassportToPrinter()
        {
            var folder = Directory.CreateDirectory(Environment.GetEnvironmentVariable("HOME") + "/PDF");
            var count = folder.GetFiles().Length;
            new BorehollPassportCreator().Print(Boreholl(1, BorehollKind.DynamicSoundingBorehollKind), null);
            Assert.True(SpinWait.SpinUntil(() => folder.GetFiles().Length > count, 30000));
        }

        [Fact]
        public void ProbesGraphs()
        {
            var statics = Preview(() => new ProbesGraphicCreator().ShowReport(Boreholl(4), Host));
            Assert.Equal("Масштаб 1:50", statics.Rows[2][0]);
            Assert.Equal(Color.Red.ToArgb(), Colour((Bitmap)statics.Rows[1][0], new Point(719, 434)));
            Assert.Matches(@"B6\|System.Drawing.Bitmap\|Масштаб 1:50", Text(() => new ProbesGraphicCreator().ShowDynamicProbes(Boreholl(6), Host)));
        }

        [Fact]
        public void ProbesPagesAppended()
        {
            var report = new XtraReport();
            new ProbesGraphicCreator().AppendStaticProbesPagesToReport(Boreholl(4), report);
            new ProbesGraphicCreator().AppendDynamicProbesPagesToReport(Boreholl(6), report);
            Assert.Equal(2, report.Pages.Count);
        }

        [Fact]
        public void BrokenGraphWarnsAndLogs()
        {
            File.Delete(Path.Combine(CommonUtils.Folder, "TorroDex.log"));
            Assert.Equal("Предупреждение", Warning(() => new ProbesGraphicCreator().ShowReport(new Boreholl(), Host)));
            Assert.Contains("NullReferenceException", File.ReadAllText(Path.Combine(CommonUtils.Folder, "TorroDex.log")));
        }

        [Fact]
        public void GeologicalColumn()
        {
            var image = (Bitmap)Preview(() => new ReportCreator().ShowReport(Boreholl(1), Host)).Rows[1][0];
            Assert.NotEqual(Colour(image, new Point(120, 158)), Colour(image, new Point(120, 552)));
            Assert.NotEqual(Color.White.ToArgb(), Colour(image, new Point(120, 158)));
        }

        [Fact]
        public void ProfileSheet()
        {
            var report = Preview(() => new ProfileCreator().Create(Profile(), Host));
            Assert.Equal("Масштаб гор. 1:5000, верт. 1:100", report.Rows[2][0]);
            Assert.NotEqual(Color.White.ToArgb(), Colour((Bitmap)report.Rows[1][0], new Point(198, 150)));
        }

        [Fact]
        public void MapSheet() => Assert.Equal("|System.Drawing.Bitmap|Масштаб 1:500", Text(() => CreateEmptyReport.ShowReportHandler()(Paper.A4, "", Images, "1:500")));

        [Fact]
        public void SampleSheet() => Assert.StartsWith("R17|", Text(() => BorehollsSampleReport.ShowReportHandler(FundOut)(Paper.A4, "", Images, "1:500")));

        [Fact]
        public void BorehollsOnMap()
        {
            var infos = new List<BorehollOrderResultInfo> { new BorehollOrderResultInfo { BorehollId = 2 } };
            var opened = new List<BorehollOrderResultInfo>();
            var map = Open(() => new CityMapLoader(opened.Add).ShowBorehollOnMap(Host, infos));
            Click(map, "OnMouseDoubleClick", 2, 3);
            Assert.Same(infos[0], opened[0]);
            Assert.Equal(3, opened[1].BorehollId);
            Assert.Equal(Color.Red.ToArgb(), Colour(Printed(map), At(map, 2)));
        }

        [Fact]
        public void OrderProfilesMap()
        {
            var map = Open(() => Loader.ShowBorehollsProfilesToReport(Host, 42, new List<Profile> { Profile() }));
            Assert.Equal("Профили заказа № 42", map.Text);
            Assert.Equal(Color.Green.ToArgb(), Colour(Printed(map), At(map, new Hole { X = 1150, Y = 1800 })));
        }

        [Fact]
        public void PickOfAKind()
        {
            var selected = new List<int>();
            var map = Open(() => Loader.ShowBorehollsToSelect(Host, selected.AddRange, BorehollKind.SimpleStaticSoundingBorehollKind));
            Click(map, "OnMouseClick", 1, 4, 5, 6, 5);
            Press(map, 1);
            Assert.Equal(new[] { 4 }, selected);
        }

        [Fact]
        public void PickForFundOut()
        {
            var selected = new List<int>();
            string saved = null;
            var map = Open(() => Loader.ShowBorehollsToSelect(Host, FundOut, selected.AddRange, (id, gml) => saved = id + gml));
            Click(map, "OnMouseClick", 1, 5);
            Press(map, 1);
            Assert.Equal(new[] { 1, 5 }, selected);
            Assert.Matches("^5<gml:Polygon>.*990,1990 1460,1990 1460,2310 990,2310 990,1990", saved);
        }

        [Fact]
        public void SampleMap()
        {
            string saved = null;
            var map = Open(() => Loader.ShowMapPrintSampleBoreholls(Host, FundOut, (id, gml) => saved = gml));
            Assert.StartsWith("R17|", Text(() => Press(map, 0)));
            Click(map, "OnMouseClick", 3);
            Press(map, 1);
            Assert.Contains("1590,1890 1610,1890", saved);
        }

        [Fact]
        public void ProfileOnMap()
        {
            Assert.Equal("Профиль I-I", Open(() => Loader.ShowProfile(Profile(), Host)).Text);
            Assert.Null(Open(() => Loader.ShowProfile(new Profile(), Host)));
        }

        [Fact]
        public void NewProfile()
        {
            var links = new List<KeyValuePair<int, int>>();
            var map = Open(() => Loader.CreateProfile(Host, new List<int> { 1, 2, 3 }, links.AddRange));
            Click(map, "OnMouseClick", 3, 4, 1, 2);
            Press(map, 1);
            Assert.Equal(new[] { new KeyValuePair<int, int>(3, 1), new KeyValuePair<int, int>(1, 2) }, links);
        }

        [Fact]
        public void IsoLines()
        {
            var image = Printed(Open(() => Loader.ShowIsoLines(new List<Hole> { Boreholl(7), Boreholl(8), new Hole { X = 2900, Y = 2300, Z = 100 } }, new List<ProfileInfo>(), Host)));
            Assert.Contains(Enumerable.Range(0, image.Width * image.Height), i => Colour(image, new Point(i % image.Width, i / image.Width)) == Color.SaddleBrown.ToArgb());
            Assert.Equal("Предупреждение", Warning(() => Loader.ShowIsoLines(new List<Hole>(), null, Host)));
        }

        [Fact]
        public void SoilsMap()
        {
            var soils = new Dictionary<int, List<Hole>> { [1] = new List<Hole> { Boreholl(7) }, [2] = new List<Hole> { Boreholl(8) } };
            var map = Open(() => Loader.ShowSoilsMap(soils, 7.5, new List<ProfileInfo>(), Host));
            Assert.Contains(7.5 + " м", map.Text);
            Assert.Equal(Color.Red.ToArgb(), Colour(Printed(map), At(map, soils[1][0])));
            Assert.Equal(Color.Blue.ToArgb(), Colour(Printed(map), At(map, soils[2][0])));
        }

        [Fact]
        public void TabTable()
        {
            var table = ImportDataUtils.ImportDataFromTABFile(Path.Combine(CommonUtils.Folder, "data", "wells.tab"));
            var withGml = ImportDataUtils.ImportDataFromTABFile(Path.Combine(CommonUtils.Folder, "data", "wells.tab"), true);
            Assert.Equal(new object[] { "С-2", "20" }, table.Rows[1].ItemArray);
            Assert.Equal(new object[] { "С-2", "20", "<gml:Point><gml:coordinates>1300,2100</gml:coordinates></gml:Point>" }, withGml.Rows[1].ItemArray);
            Assert.Contains("900,1900 1400,1900 1400,2200 900,2200 900,1900", (string)withGml.Rows[2]["GML"]);
        }

        [Fact]
        public void FundOutToDxf()
        {
            DXFMapUtilsProxy.FundOutDXFExport(5, "R17", "<gml:Polygon><gml:outerBoundaryIs><gml:LinearRing><gml:coordinates>990,1990 1460,1990 1460,2310 990,1990</gml:coordinates></gml:LinearRing></gml:outerBoundaryIs></gml:Polygon>");
            Assert.Matches(@" 10\s+1460(\.0+)?\s+ 20\s+2310", File.ReadAllText(Path.Combine(CommonUtils.Folder, "DXF", "5_R17.dxf")));
        }
    }
}
