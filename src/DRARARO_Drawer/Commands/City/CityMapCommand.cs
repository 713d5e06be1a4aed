/*
 * A map window that plots every boreholl of the loaded "boreholls" table, plus extra holes and
 * profile polylines, fitted to an 800×600 bitmap. ExecuteCore sets the projection (left, top,
 * metres per pixel) from all points, then builds the form and wires the clicks. Draw repaints the
 * bitmap in layers, and At hit-tests clicks through ToScreen. Subclasses fill marked, lines or
 * pickable before Execute and may override Confirm and DrawOver. A click toggles a boreholl's id
 * in picked when pickable accepts it, and Confirm reports the picks.
 */
using System.Globalization;

namespace DRARARO_Drawer.Commands.City;

/// <summary>
/// With pickable left null the map only views: there is no select button, and clicks never pick.
/// </summary>
public abstract class CityMapCommand(Form host, Action<Paper, string, List<Image>, string> showPrintReport, string title = "Карта города", Predicate<Boreholl> pickable = null,
    IEnumerable<Hole> holes = null, IEnumerable<ProfileInfo> profiles = null)
    : Command("OpenCityMap")
{
    /// <summary>
    /// Filled when the object is built, from string columns. Coordinates use the invariant culture,
    /// so a dot is the decimal separator under any UI culture. Z and Layers are left unset.
    /// </summary>
    protected internal readonly List<Boreholl> layer = CommonUtils.Data.Tables["boreholls"].Rows.Cast<DataRow>().Select(row => new Boreholl
    {
        Id = int.Parse((string)row["id"]),
        Name = (string)row["name"],
        BorehollKind = (BorehollKind)int.Parse((string)row["kind"]),
        X = double.Parse((string)row["x"], CultureInfo.InvariantCulture),
        Y = double.Parse((string)row["y"], CultureInfo.InvariantCulture)
    }).ToList();

    /// <summary>
    /// Both lists hold ids. Draw paints picked boreholls blue and marked ones red, and picked wins
    /// when an id is in both. Duplicate ids in marked do no harm.
    /// </summary>
    protected readonly List<int> marked = [], picked = [];
    /// <summary>
    /// Each array is one polyline of holes in drawing order.
    /// </summary>
    protected readonly List<Hole[]> lines = [.. (profiles ?? []).Select(profile => profile.Holes.ToArray())];
    protected readonly List<Hole> holes = [.. holes ?? []];
    protected Predicate<Boreholl> pickable = pickable;
    protected string title = title;
    private readonly PictureBox map = new() { Image = new Bitmap(800, 600), Dock = DockStyle.Fill };
    /// <summary>
    /// Set by ExecuteCore: left is the smallest X and top the largest Y, because screen y grows
    /// downward. ToScreen, At and Draw therefore need ExecuteCore to run first.
    /// </summary>
    private double left, top, metresPerPixel;
    private Action<string> saver;

    public Action<BorehollOrderResultInfo> OpenInfo { get; set; }

    public List<BorehollOrderResultInfo> BorehollsOrderResults { get; set; }

    public event Action<List<int>> BorehollsSelected;

    /// <summary>
    /// Floor on the scale, read as a denominator at 96 dpi. The value 1 gives 0.0254 / 96 metres
    /// per pixel, which is 1:1.
    /// </summary>
    protected virtual int MinimumZoom => 1;

    public void SetSaver(Action<string> saver) => this.saver = saver;

    protected override void ExecuteCore()
    {
        // If there are no boreholls, holes or lines this list is empty, and Min throws.
        var points = layer.Concat(holes).Concat(lines.SelectMany(line => line)).ToList();
        left = points.Min(point => point.X);
        top = points.Max(point => point.Y);
        // Fits the extent into 740×540 pixels, leaving a 30-pixel margin on each side of the
        // bitmap. Example: an extent 1480 m wide and 540 m high gives max(2, 1) = 2 m per pixel.
        // The floor keeps a single point, whose extent is zero, from giving a zero divisor.
        metresPerPixel = Math.Max(Math.Max((points.Max(point => point.X) - left) / 740, (top - points.Min(point => point.Y)) / 540), MinimumZoom * 0.0254 / 96);
        var form = new Form { Text = title, ClientSize = new Size(800, 625), Owner = host, Tag = this };
        var tools = new ToolStrip();
        // Turns metres per pixel into a denominator at 96 dpi: 2 × 96 / 0.0254 ≈ 7559 prints as
        // 1:7559.
        tools.Items.Add("Печать", null, (sender, e) => showPrintReport(Paper.A4, "", [map.Image], "1:" + Math.Round(metresPerPixel * 96 / 0.0254)));
        if (pickable != null)
        {
            tools.Items.Add("Выбрать", null, (sender, e) =>
            {
                Confirm();
                form.Close();
            });
        }
        map.MouseClick += (sender, e) =>
        {
            var boreholl = At(e.Location);
            // Remove returns true when the id was already picked, so a second click unpicks it.
            // Otherwise the id is appended, which keeps the click order that
            // OpenCityMapCreateProfile relies on.
            if (boreholl != null && pickable?.Invoke(boreholl) == true && !picked.Remove(boreholl.Id))
            {
                picked.Add(boreholl.Id);
            }
            Draw();
        };
        map.MouseDoubleClick += (sender, e) =>
        {
            if (At(e.Location) is Boreholl boreholl)
            {
                // When the list is unset or has no matching entry, a new record holding only the
                // id is passed instead.
                OpenInfo?.Invoke(BorehollsOrderResults?.Find(info => info.BorehollId == boreholl.Id) ?? new() { BorehollId = boreholl.Id });
            }
        };
        form.Controls.Add(map);
        form.Controls.Add(tools);
        Draw();
        form.Show();
    }

    /// <summary>
    /// Metres become pixels with a 30-pixel margin, and Y is flipped so that larger Y is drawn
    /// higher.
    /// </summary>
    internal PointF ToScreen(Hole hole) => new(30 + (float)((hole.X - left) / metresPerPixel), 30 + (float)((top - hole.Y) / metresPerPixel));

    protected virtual void Confirm()
    {
        // Subscribers get a copy, so later clicks do not change the list they hold.
        BorehollsSelected?.Invoke(picked.ToList());
        var area = layer.Where(boreholl => picked.Contains(boreholl.Id)).ToList();
        if (saver != null && area.Count > 0)
        {
            // Saves the picked boreholls' bounding box, widened by 10 on each side, as a closed
            // GML ring: (minX,minY), (maxX,minY), (maxX,maxY), (minX,maxY), then back to the
            // start.
            saver(string.Format(CultureInfo.InvariantCulture, "<gml:Polygon><gml:outerBoundaryIs><gml:LinearRing><gml:coordinates>{0},{2} {1},{2} {1},{3} {0},{3} {0},{2}</gml:coordinates></gml:LinearRing></gml:outerBoundaryIs></gml:Polygon>",
                area.Min(boreholl => boreholl.X) - 10, area.Max(boreholl => boreholl.X) + 10, area.Min(boreholl => boreholl.Y) - 10, area.Max(boreholl => boreholl.Y) + 10));
        }
    }

    /// <summary>
    /// Called after lines and holes but before the boreholls, so boreholls stay on top of any
    /// overlay.
    /// </summary>
    protected virtual void DrawOver(Graphics graphics)
    {
    }

    protected void DrawPoint(Graphics graphics, Hole hole, Brush brush, string text)
    {
        var point = ToScreen(hole);
        // A 9-pixel square centred on the point, with the label to its right.
        graphics.FillRectangle(brush, point.X - 4, point.Y - 4, 9, 9);
        graphics.DrawString(text, SystemFonts.DefaultFont, brush, point.X + 6, point.Y - 6);
    }

    protected void AddProfiles(IEnumerable<Profile> profiles)
    {
        foreach (var chain in profiles.SelectMany(profile => profile.ActualChains))
        {
            lines.Add([chain.From, chain.To]);
            marked.AddRange([chain.From.Id, chain.To.Id]);
        }
    }

    /// <summary>
    /// Returns the first boreholl in layer order whose drawn centre is less than 6 pixels from the
    /// click on both axes.
    /// </summary>
    private Boreholl At(Point location) => layer.FirstOrDefault(boreholl => Math.Abs(ToScreen(boreholl).X - location.X) < 6 && Math.Abs(ToScreen(boreholl).Y - location.Y) < 6);

    private void Draw()
    {
        // Redraws the whole bitmap on every call. Invalidate then makes the PictureBox show the
        // new image.
        var graphics = Graphics.FromImage(map.Image);
        graphics.Clear(Color.White);
        lines.ForEach(line => graphics.DrawLines(new Pen(Color.Green, 2), line.Select(ToScreen).ToArray()));
        holes.ForEach(hole => DrawPoint(graphics, hole, Brushes.Black, hole.Name + " " + hole.Z));
        DrawOver(graphics);
        layer.ForEach(boreholl => DrawPoint(graphics, boreholl, picked.Contains(boreholl.Id) ? Brushes.Blue : marked.Contains(boreholl.Id) ? Brushes.Red : Brushes.Gray, boreholl.Name));
        map.Invalidate();
    }
}
