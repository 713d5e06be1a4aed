/*
 * Concrete map windows built on CityMapCommand. They differ by title, by what can be picked,
 * marked or drawn as lines, by minimum zoom or by an overlay. Setters such as SetInfo, SetProfile
 * or Select fill state that ExecuteCore and Draw read, so they must run before Execute. The
 * isoline map builds its height grid before the base run, and the soils map paints a colour per
 * soil in DrawOver.
 */
using ShowPrintReport = System.Action<DRARARO_Utils.PrintServices.Paper, string, System.Collections.Generic.List<System.Drawing.Image>, string>;

namespace DRARARO_Drawer.Commands.City;

/// <summary>
/// Marks the given ids red and draws the profiles' chains as lines with their ends marked.
/// </summary>
public class OpenCityMapShowBoreholl(Form host, ShowPrintReport showPrintReport) : CityMapCommand(host, showPrintReport)
{
    public void SetEntitiesInfo(List<int> ids, List<Profile> profiles)
    {
        marked.AddRange(ids);
        AddProfiles(profiles);
    }
}

public class ShowBorehollsProfileToReport(Form host, ShowPrintReport showPrintReport) : CityMapCommand(host, showPrintReport)
{
    public void SetInfo(int ordId, List<Profile> profiles)
    {
        title = "Профили заказа № " + ordId;
        AddProfiles(profiles);
    }
}

/// <summary>
/// Only boreholls of the given kind can be picked.
/// </summary>
public class OpenCityMapSelectBorehollsToAddToResult(Form host, ShowPrintReport showPrintReport, BorehollKind borehollKind)
    : CityMapCommand(host, showPrintReport, pickable: boreholl => boreholl.BorehollKind == borehollKind);

/// <summary>
/// Every boreholl can be picked. The minimum zoom comes from a static value.
/// </summary>
public class OpenCityMapSelectBorehollsToAddToFundOut(Form host, FundOutInfo fundOut, ShowPrintReport showPrintReport)
    : CityMapCommand(host, showPrintReport, "Заявка № " + fundOut.ReqNumberWithDate, boreholl => true)
{
    /// <summary>
    /// One value for all instances, so a change applies to later runs of every instance.
    /// </summary>
    public static int MinZoom { get; set; } = 1;

    protected override int MinimumZoom => MinZoom;
}

/// <summary>
/// Printing uses the sample report action when one is given, and the normal one otherwise.
/// </summary>
public class OpenCityMapPrintSampleBoreholls(Form host, FundOutInfo fundOut, ShowPrintReport showPrintReport, ShowPrintReport showSampleReport)
    : CityMapCommand(host, showSampleReport ?? showPrintReport, "Заявка № " + fundOut.ReqNumberWithDate, boreholl => true);

public class OpenCityMapShowProfile(Form host, ShowPrintReport showPrintReport) : CityMapCommand(host, showPrintReport)
{
    public void SetProfile(Profile profile)
    {
        title = "Профиль " + profile.Name;
        AddProfiles([profile]);
    }
}

public class OpenCityMapCreateProfile(Form host, ShowPrintReport showPrintReport, Action<IEnumerable<KeyValuePair<int, int>>> addProfile) : CityMapCommand(host, showPrintReport)
{
    /// <summary>
    /// Marks the candidate holes and limits picking to them. Call this before Execute.
    /// </summary>
    public void Select(List<int> holeIds)
    {
        marked.AddRange(holeIds);
        pickable = boreholl => holeIds.Contains(boreholl.Id);
    }

    /// <summary>
    /// Turns the picks, in click order, into consecutive pairs: picks 3, 7 and 9 give (3,7) and
    /// (7,9), and a single pick gives none. This override does not raise BorehollsSelected or call
    /// the saver.
    /// </summary>
    protected override void Confirm() => addProfile(picked.Zip(picked.Skip(1), (from, to) => new KeyValuePair<int, int>(from, to)).ToList());
}

public class ShowIsoLinesCityMapCommand(Form host, List<Hole> holesWithHeights, List<ProfileInfo> profiles, ShowPrintReport showPrintReport)
    : CityMapCommand(host, showPrintReport, holes: holesWithHeights, profiles: profiles)
{
    /// <summary>
    /// Grid nodes where the height band changes. ExecuteCore fills them and DrawOver draws them as
    /// dots.
    /// </summary>
    private readonly List<Hole> isolines = [];

    protected override void ExecuteCore()
    {
        // The grid spans the extent of the height holes. An empty list makes Min throw.
        double left = holes.Min(hole => hole.X), right = holes.Max(hole => hole.X), bottom = holes.Min(hole => hole.Y), top = holes.Max(hole => hole.Y);
        double low = holes.Min(hole => hole.Z), high = holes.Max(hole => hole.Z);
        // Inverse-distance-squared weighting over all holes. The 1e-9 keeps the weight finite when
        // a node sits exactly on a hole.
        Hole Node(int i, int j)
        {
            var node = new Hole { X = left + (right - left) * i / 80, Y = bottom + (top - bottom) * j / 80 };
            var weights = holes.Select(hole => 1 / (Math.Pow(hole.X - node.X, 2) + Math.Pow(hole.Y - node.Y, 2) + 1e-9)).ToList();
            // Sorts the interpolated height into bands 0 to 9, and the highest value alone reaches
            // 10. Example: low 100, high 120 and a value of 113 give floor(0.65 × 10) = 6.
            node.Z = Math.Floor((holes.Select((hole, k) => hole.Z * weights[k]).Sum() / weights.Sum() - low) / (high - low) * 10);
            return node;
        }
        // Index i becomes column i / 81 and row i % 81, so i + 1 is the next row and i + 81 is the
        // next column.
        var grid = Enumerable.Range(0, 81 * 81).Select(i => Node(i / 81, i % 81)).ToList();
        // Keeps a node when its band differs from its next neighbour along either axis. The last
        // column and last row are skipped because they have no such neighbour.
        isolines.AddRange(grid.Where((node, i) => i < 80 * 81 && i % 81 < 80 && (node.Z != grid[i + 81].Z || node.Z != grid[i + 1].Z)));
        // Runs after the grid is built, so that Draw sees the isolines.
        base.ExecuteCore();
    }

    protected override void DrawOver(Graphics graphics) => isolines.ForEach(node => graphics.FillEllipse(Brushes.SaddleBrown, ToScreen(node).X - 2, ToScreen(node).Y - 2, 4, 4));
}

/// <summary>
/// Every soil hole is also passed to the base as a plain hole, which the base draws black with its
/// name and Z before DrawOver paints it in its soil colour.
/// </summary>
public class ShowSoilsMapOnCityMapCommand(Form host, Dictionary<int, List<Hole>> depthsData, double depth, List<ProfileInfo> profiles, ShowPrintReport showPrintReport)
    : CityMapCommand(host, showPrintReport, "Распределение грунтов на глубине " + depth + " м", null, depthsData.Values.SelectMany(soilHoles => soilHoles), profiles)
{
    protected override void DrawOver(Graphics graphics)
    {
        // Legend entries stack downward from y 10 in 16-pixel steps, one per key.
        var top = 10;
        foreach (var soil in depthsData)
        {
            var name = "ИГЭ " + soil.Key;
            // Colours come from the label text, so a given soil name gets the same colour as it
            // does in the column and profile drawings during one run.
            var brush = DepthGraphDrawer.SoilBrush(name);
            soil.Value.ForEach(hole => DrawPoint(graphics, hole, brush, ""));
            graphics.FillRectangle(brush, 10, top, 12, 12);
            graphics.DrawString(name, SystemFonts.DefaultFont, Brushes.Black, 26, top);
            top += 16;
        }
    }
}
