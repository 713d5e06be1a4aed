/*
 * Exercises report, passport, map and export entry points by running each one and inspecting the
 * window or file it leaves behind. Open, Preview, Picture and Text find the form an action opened
 * and read the XtraReport kept in its Tag. Warning closes a modal message box through a timer and
 * returns its caption. Map drives a map form through its CityMapCommand and synthetic mouse
 * events, and Press clicks its toolbar. Shared fixtures (Host, FundOut, Loader) and builders such
 * as Boreholl and Table supply deterministic inputs.
 */
namespace TorroDex.Tests;

public class Jobs
{
    private static readonly Form Host = new();
    private static readonly FundOutInfo FundOut = new() { Id = 5, ReqNumberWithDate = "R17" };
    private static readonly CityMapLoader Loader = new(null);

    /// <summary>
    /// Counting forms before the action lets Skip pass over windows that were already open. The
    /// result is the first new one, or null when the action opened nothing.
    /// </summary>
    private static Form Open(Action action)
    {
        var count = Application.OpenForms.Count;
        action();
        return Application.OpenForms.Cast<Form>().Skip(count).FirstOrDefault();
    }

    private static XtraReport Preview(Action action) => (XtraReport)Open(action).Tag;

    /// <summary>
    /// The second row's first cell is where these tests expect the rendered picture.
    /// </summary>
    private static Bitmap Picture(Action action) => (Bitmap)Preview(action).Rows[1][0];

    private static string Text(Action action) => string.Join("|", Preview(action).Rows.SelectMany(row => row));

    /// <summary>
    /// A WinForms timer only ticks while messages are pumped, so it fires inside the modal loop the
    /// action blocks in. It then takes the topmost form, stops so it fires once, keeps the caption
    /// and closes the box so the action can return.
    /// </summary>
    private static string Warning(Action action)
    {
        var caption = "";
        var timer = new System.Windows.Forms.Timer { Interval = 100, Enabled = true };
        timer.Tick += (sender, e) =>
        {
            var box = Application.OpenForms.Cast<Form>().Last();
            timer.Stop();
            caption = box.Text;
            box.Close();
        };
        action();
        return caption;
    }

    /// <summary>
    /// X grows by 300 per id, so id 1 sits at X 1000 and id 2 at X 1300. Z drops by one per id, and
    /// the lower layer bottom is 9 + id.
    /// </summary>
    private static Boreholl Boreholl(int id, BorehollKind kind = 0) => new()
    {
        Id = id, Name = "B" + id, BorehollKind = kind, X = 700 + 300 * id, Y = 1800, Z = 150 - id,
        Layers = { new() { Bottom = 3, Soil = "clay" }, new() { Bottom = 9 + id, Soil = "sand" } },
        HeadResistanceProbes = new() { [1] = 4, [5] = 12, [9] = 8 },
        LateralResistanceProbes = new() { [1] = 40, [5] = 60, [9] = 90 }
    };

    private static DataTable Table(params string[] values)
    {
        // Each value fills both columns of its row, so Table("h") yields one row of "h" and "h".
        var table = new DataTable { Columns = { "SS_DEEP", "col1010" } };
        Array.ForEach(values, value => table.Rows.Add(value, value));
        return table;
    }

    private static Dictionary<LabTypes, DataTable> LabTables() => new() { [LabTypes.Class5F29] = Table("2", "156") };

    private static Profile Profile() => new() { Name = "I-I", ActualChains = { new() { From = Boreholl(1), To = Boreholl(2) }, new() { From = Boreholl(2), To = Boreholl(3) } } };

    /// <summary>
    /// With no ids the loop body never runs, so the empty default click name is never looked up.
    /// Each id is converted to screen coordinates and fed to the protected mouse handler of the
    /// first control.
    /// </summary>
    private static Form Map(Action open, string click = "", params int[] ids)
    {
        var map = Open(open);
        var command = (CityMapCommand)map.Tag;
        foreach (var point in ids.Select(id => command.ToScreen(command.layer.Find(boreholl => boreholl.Id == id))))
        {
            typeof(Control).GetMethod(click, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(map.Controls[0], [new MouseEventArgs(MouseButtons.Left, 1, (int)point.X, (int)point.Y, 0)]);
        }
        return map;
    }

    /// <summary>
    /// The index selects an item on the tool strip, which the tests expect as the form's second
    /// control.
    /// </summary>
    private static void Press(Form map, int button) => ((ToolStrip)map.Controls[1]).Items[button].PerformClick();

    [Fact]
    public void AcceptanceAct()
    {
        var report = Preview(() => ActsCreator.CreateAcceptanceReport(new() { OrdId = 42 }));
        // The check only holds when the fields appear in this order across all cells.
        Assert.Matches("42.*Сдал.*Петров.*Принял.*Иванова", string.Join("|", report.Rows.SelectMany(row => row)));
        Assert.Equal(2, report.Pages.Count);
    }

    [Fact]
    public void FundOutRegister() => Assert.Matches(@"R17.*h\|h.*s\|s.*d\|d", Text(() => ActsCreator.CreateFundOutReestrReport(FundOut, Table("h"), Table("s"), Table("d"))));

    [Fact]
    public void FundOutRegisterToXls()
    {
        ActsCreator.ExportFundOutReestrReport("r.xls", FundOut, Table("h"), Table(), Table());
        // The header table's value is expected in the fourth row, second cell of the first sheet.
        Assert.Equal("h", new HSSFWorkbook(File.OpenRead("r.xls")).GetSheetAt(0).GetRow(3).GetCell(1).StringCellValue);
    }

    [Fact]
    public void Inventory() => Assert.Matches("q.*v.*w.*x.*y.*z", Text(() => ActsCreator.CreateInventoryReport(new(), Table("q"), Table("v"), Table("w"), Table("x"), Table("y"), Table("z"))));

    [Fact]
    public void MainPassport()
    {
        var labTables = LabTables();
        Assert.Equal(3, Preview(() => new BorehollPassportCreator().Create(Boreholl(1), labTables)).Pages.Count);
        // The check confirms that the lab table's second row still holds 156 after the passport is
        // built.
        Assert.Equal("156", labTables[LabTypes.Class5F29].Rows[1][0]);
    }

    [Fact]
    public void PassportsOfEveryKind()
    {
        var boreholls = new[] { 0, 1, 2 }.Select(kind => Boreholl(kind + 1, (BorehollKind)kind)).ToList();
        // Kinds 0, 1 and 2 together are expected to render five pages. A kind of 9 must throw
        // instead.
        Assert.Equal(5, Preview(() => new BorehollPassportCreator().Create(boreholls, boreholls.ToDictionary(boreholl => boreholl.Id, boreholl => LabTables()))).Pages.Count);
        Assert.Throws<ArgumentOutOfRangeException>(() => new BorehollPassportCreator().Create(Boreholl(9, (BorehollKind)9), null));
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
        // Printing is judged by a new file appearing in the folder, polled for up to 30 seconds.
        var folder = Directory.CreateDirectory(Environment.GetEnvironmentVariable("HOME") + "/PDF");
        var count = folder.GetFiles().Length;
        new BorehollPassportCreator().Print(Boreholl(1, BorehollKind.DynamicSoundingBorehollKind), null);
        Assert.True(SpinWait.SpinUntil(() => folder.GetFiles().Length > count, 30000));
    }

    [Fact]
    public void ProbesGraphs()
    {
        var image = Picture(() => new ProbesGraphicCreator().ShowReport(Boreholl(4), Host));
        Assert.Equal(Color.Red.ToArgb(), image.GetPixel(719, 434).ToArgb());
        Assert.EndsWith("B6|System.Drawing.Bitmap|Масштаб 1:50", Text(() => new ProbesGraphicCreator().ShowDynamicProbes(Boreholl(6), Host)));
    }

    [Fact]
    public void FailuresWarnAndLog()
    {
        // Deleting the log first means the match below only sees exceptions logged by this test.
        File.Delete(CommonUtils.Folder + "/TorroDex.log");
        Assert.Equal("Предупреждение", Warning(() => new ProbesGraphicCreator().ShowReport(new(), Host)));
        Assert.Equal("Предупреждение", Warning(() => Loader.ShowIsoLines([], [], Host)));
        Assert.Matches("(?s)NullReferenceException.*InvalidOperationException", File.ReadAllText(CommonUtils.Folder + "/TorroDex.log"));
    }

    [Fact]
    public void GeologicalColumn()
    {
        var image = Picture(() => new ReportCreator().ShowReport(Boreholl(1), Host));
        Assert.NotEqual(image.GetPixel(120, 158), image.GetPixel(120, 552));
    }

    [Fact]
    public void ProfileSheet()
    {
        var image = Picture(() => new ProfileCreator().Create(Profile(), Host));
        Assert.NotEqual(Color.White.ToArgb(), image.GetPixel(198, 150).ToArgb());
    }

    [Fact]
    public void BorehollsOnMap()
    {
        // The first double click is expected to hand back the existing info object, and the second
        // a new one for id 4.
        List<BorehollOrderResultInfo> infos = [new() { BorehollId = 2 }], opened = [];
        Map(() => new CityMapLoader(opened.Add).ShowBorehollOnMap(Host, infos), "OnMouseDoubleClick", 2, 4);
        Assert.Same(infos[0], opened[0]);
        Assert.Equal(4, opened[1].BorehollId);
    }

    [Fact]
    public void OrderProfilesMap()
    {
        var map = Map(() => Loader.ShowBorehollsProfilesToReport(Host, 42, [Profile()]));
        Assert.Equal("Профили заказа № 42", map.Text);
        Assert.StartsWith("|System.Drawing.Bitmap|Масштаб 1:", Text(() => Press(map, 0)));
    }

    [Fact]
    public void PickOfAKind()
    {
        List<int> selected = [];
        // Ids 1, 3 and 4 are all clicked, but only 3 is expected to be chosen for this kind.
        Press(Map(() => Loader.ShowBorehollsToSelect(Host, selected.AddRange, BorehollKind.SimpleStaticSoundingBorehollKind), "OnMouseClick", 1, 3, 4), 1);
        Assert.Equal([3], selected);
    }

    [Fact]
    public void PickForFundOut()
    {
        var handed = "";
        // The ids callback appends "13" for the clicked ids, then the second callback appends
        // fund-out id 5 and the polygon, giving "135<gml:Polygon>".
        Press(Map(() => Loader.ShowBorehollsToSelect(Host, FundOut, ids => handed += string.Concat(ids), (id, gml) => handed += id + gml), "OnMouseClick", 1, 3), 1);
        Assert.Matches("^135<gml:Polygon>.*990,1690 1160,1690 1160,2010 990,2010 990,1690<", handed);
    }

    [Fact]
    public void SampleMap()
    {
        var saved = "";
        var map = Map(() => Loader.ShowMapPrintSampleBoreholls(Host, FundOut, (id, gml) => saved = gml), "OnMouseClick", 2);
        Assert.StartsWith("R17|", Text(() => Press(map, 0)));
        // The second toolbar button is expected to hand the sample's polygon to the save callback.
        Press(map, 1);
        Assert.Contains("1290,2090 1310,2090", saved);
    }

    [Fact]
    public void ProfileOnMap()
    {
        Assert.Equal("Профиль I-I", Open(() => Loader.ShowProfile(Profile(), Host)).Text);
        // An empty profile is expected to open no window, so Open returns null.
        Assert.Null(Open(() => Loader.ShowProfile(new(), Host)));
    }

    [Fact]
    public void NewProfile()
    {
        List<KeyValuePair<int, int>> links = [];
        // The clicks go 4, 3, 1, 2 while only 1, 2 and 4 are offered, so 3 is expected to be
        // skipped. The links are then 4 to 1 and 1 to 2, and KeyValuePair prints each pair as "[4,
        // 1]".
        Press(Map(() => Loader.CreateProfile(Host, [1, 2, 4], links.AddRange), "OnMouseClick", 4, 3, 1, 2), 1);
        Assert.Equal("[4, 1][1, 2]", string.Concat(links));
    }

    [Fact]
    public void IsoLines()
    {
        var map = Map(() => Loader.ShowIsoLines([Boreholl(7), Boreholl(8), new() { X = 2900, Y = 2300, Z = 100 }], [], Host));
        var image = Picture(() => Press(map, 0));
        // The scan covers an 800 by 600 image, with i % 800 as x and i / 800 as y.
        // FromArgb(ToArgb()) is needed because Color equality also compares the name, and GetPixel
        // returns an unnamed color.
        Assert.Contains(Enumerable.Range(0, 480000), i => image.GetPixel(i % 800, i / 800) == Color.FromArgb(Color.SaddleBrown.ToArgb()));
    }

    [Fact]
    public void SoilsMap()
    {
        var map = Map(() => Loader.ShowSoilsMap(new() { [1] = [Boreholl(7)], [2] = [Boreholl(8)] }, 7.5, [], Host));
        // The number is formatted with the current culture, the same way the title is expected to
        // be.
        Assert.Contains(7.5 + " м", map.Text);
        var image = Picture(() => Press(map, 0));
        var point = ((CityMapCommand)map.Tag).ToScreen(Boreholl(8));
        // The pixel under borehole 8 must match the one at (15, 31) and differ from the one at
        // (15, 15).
        Assert.Equal(image.GetPixel(15, 31), image.GetPixel((int)point.X, (int)point.Y));
        Assert.NotEqual(image.GetPixel(15, 15), image.GetPixel(15, 31));
    }

    [Fact]
    public void TabTable()
    {
        Assert.Equal(2, ImportDataUtils.ImportDataFromTABFile("../../../data/wells.tab").Columns.Count);
        // Passing true adds a third column holding each point as GML.
        Assert.Equal(["С-2", "20", "<gml:Point><gml:coordinates>1300,2100</gml:coordinates></gml:Point>"], ImportDataUtils.ImportDataFromTABFile("../../../data/wells.tab", true).Rows[1].ItemArray);
    }

    [Fact]
    public void FundOutToDxf()
    {
        DXFMapUtilsProxy.FundOutDXFExport(5, "R17", "<gml:Polygon><gml:outerBoundaryIs><gml:LinearRing><gml:coordinates>0,0 1460,2310 0,9 0,0</gml:coordinates></gml:LinearRing></gml:outerBoundaryIs></gml:Polygon>");
        // In DXF, group codes 10 and 20 carry X and Y. The file is expected to be named from the
        // id and request number.
        Assert.Matches(@" 10\s+1460(\.0+)?\s+ 20\s+2310", File.ReadAllText(CommonUtils.Folder + "/DXF/5_R17.dxf"));
    }
}
