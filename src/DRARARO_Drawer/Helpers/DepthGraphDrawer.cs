/*
 * Base for vertical depth graphs. Draw picks the smallest listed scale that fits the depth into
 * 1000 pixels, draws depth gridlines, then lets the subclass draw, with Y turning depth into
 * pixels. Y reads pixelsPerMetre, which Draw sets, so subclasses use it only inside DrawContent.
 */
namespace DRARARO_Drawer.Helpers;

public abstract class DepthGraphDrawer : IReportDrawer
{
    public static readonly Font LabelFont = new(FontFamily.GenericSansSerif, 8);

    private float pixelsPerMetre;

    public string Scale { get; private set; }

    /// <summary>
    /// Example for 30 m: 1:50 needs 2362 px and 1:100 needs 1181 px, so 1:200, needing 591 px, is
    /// chosen. If even 1:50000 does not fit, First throws.
    /// </summary>
    public static int ScaleFor(double metres, int pixels) => new[] { 50, 100, 200, 500, 1000, 2000, 5000, 10000, 20000, 50000 }.First(scale => metres * PixelsPerMetre(scale) <= pixels);

    /// <summary>
    /// Treats paper as 100 pixels per inch. At 1:100 a metre is 1 cm on paper, which is 39.37
    /// pixels.
    /// </summary>
    public static float PixelsPerMetre(int scale) => 10000f / 2.54f / scale;

    /// <summary>
    /// Equals the bitwise inverse of the masked hash, so alpha is 255 and every channel keeps its
    /// top bit, giving 128–255 per channel. The colour is opaque and light.
    /// </summary>
    public static Brush SoilBrush(string soil) => new SolidBrush(Color.FromArgb(-1 - (soil.GetHashCode() & 0x7F7F7F)));

    public static Graphics Sheet(Image image, double from, double to, double step, Func<double, float> y)
    {
        var graphics = Graphics.FromImage(image);
        graphics.Clear(Color.White);
        // One gridline per centimetre of paper: at 1:200 the step is 2 m.
        for (var value = from; value <= to; value += step)
        {
            graphics.DrawLine(Pens.LightGray, 40, y(value), 740, y(value));
            graphics.DrawString(value + " м", LabelFont, Brushes.Black, 0, y(value) - 6);
        }
        // The caller draws on this Graphics and owns it.
        return graphics;
    }

    public Image Draw(IGeoEntity entity)
    {
        // The entity must be a Boreholl, or the cast throws.
        var boreholl = (Boreholl)entity;
        var depth = Depth(boreholl);
        var scale = ScaleFor(depth, 1000);
        pixelsPerMetre = PixelsPerMetre(scale);
        Scale = "1:" + scale;
        // The height holds the depth plus a 40-pixel top margin and a 20-pixel bottom margin.
        var image = new Bitmap(740, (int)Y(depth) + 20);
        DrawContent(Sheet(image, 0, depth, scale / 100.0, Y), boreholl);
        return image;
    }

    protected float Y(double depth) => 40 + (float)depth * pixelsPerMetre;

    /// <summary>
    /// By default the depth is the deepest head-resistance reading.
    /// </summary>
    protected virtual double Depth(Boreholl boreholl) => boreholl.HeadResistanceProbes.Keys.Max();

    protected abstract void DrawContent(Graphics graphics, Boreholl boreholl);

    protected void DrawCurve(Graphics graphics, Dictionary<double, double> probes, Color color, string caption, int line)
    {
        var max = probes.Values.Max();
        // Readings are scaled so that the largest one reaches 660 pixels right of x 60. Points are
        // sorted by depth, so the curve runs from top to bottom.
        graphics.DrawLines(new Pen(color, 2), probes.OrderBy(probe => probe.Key).Select(probe => new PointF(60 + (float)(probe.Value / max) * 660, Y(probe.Key))).ToArray());
        graphics.DrawString(caption + ", макс. " + max, LabelFont, new SolidBrush(color), 60, line * 12);
    }
}
