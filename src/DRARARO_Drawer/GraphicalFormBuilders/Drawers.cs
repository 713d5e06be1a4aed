/*
 * Three depth-graph drawers: static probes as two curves, dynamic probes as one, and a geological
 * column of stacked soil layers. Each only supplies DrawContent, and the column also its own
 * depth, while the base sets the scale and the gridlines.
 */
namespace DRARARO_Drawer.GraphicalFormBuilders;

public class StaticProbesDrawer : DepthGraphDrawer
{
    protected override void DrawContent(Graphics graphics, Boreholl boreholl)
    {
        // Line indexes 0 and 1 put the two captions on separate 12-pixel rows at the top.
        DrawCurve(graphics, boreholl.HeadResistanceProbes, Color.Red, "Лобовое сопротивление", 0);
        DrawCurve(graphics, boreholl.LateralResistanceProbes, Color.Blue, "Боковое сопротивление", 1);
    }
}

public class DynamicProbesDrawer : DepthGraphDrawer
{
    protected override void DrawContent(Graphics graphics, Boreholl boreholl) => DrawCurve(graphics, boreholl.HeadResistanceProbes, Color.Green, "Динамическое сопротивление", 0);
}

public class GeoColumnReportBuilder : DepthGraphDrawer
{
    /// <summary>
    /// Depth is the deepest layer bottom, not the probe depth. A boreholl with no layers makes Max
    /// throw.
    /// </summary>
    protected override double Depth(Boreholl boreholl) => boreholl.Layers.Max(layer => layer.Bottom);

    protected override void DrawContent(Graphics graphics, Boreholl boreholl)
    {
        // Layers are drawn in list order, each from the previous bottom. Example: bottoms 2 and 5
        // give bands 0–2 m and 2–5 m.
        var top = 0.0;
        foreach (var layer in boreholl.Layers)
        {
            graphics.FillRectangle(SoilBrush(layer.Soil), 60, Y(top), 120, Y(layer.Bottom) - Y(top));
            graphics.DrawRectangle(Pens.Black, 60, Y(top), 120, Y(layer.Bottom) - Y(top));
            graphics.DrawString(layer.Soil + ", " + top + "–" + layer.Bottom + " м", LabelFont, Brushes.Black, 190, Y(top) + 2);
            top = layer.Bottom;
        }
    }
}
