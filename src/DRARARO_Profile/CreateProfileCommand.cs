/*
 * Draws a geological cross-section through a profile's boreholls and passes it to the report
 * action. Boreholls are spaced by cumulative plan distance and placed at their Z tops. Each layer
 * k between two neighbours becomes a quadrilateral joining their k-th and (k+1)-th boundaries.
 * Horizontal and vertical scales are chosen separately and reported together.
 */
using static DRARARO_Drawer.Helpers.DepthGraphDrawer;

namespace DRARARO_Profile;

public class CreateProfileCommand(Profile profile, Action<Paper, string, List<Image>, string[]> showReport) : Command("CreateProfile")
{
    protected override void ExecuteCore()
    {
        // Assumes the chains are contiguous. A profile with no chains makes Last throw.
        var boreholls = profile.ActualChains.Select(chain => chain.From).Append(profile.ActualChains.Last().To).ToList();
        List<double> distances = [0];
        for (var i = 1; i < boreholls.Count; i++)
        {
            // Cumulative straight-line distance. Example: points (0,0), (30,40) and (30,100) give
            // 0, 50 and 110.
            distances.Add(distances[i - 1] + Math.Sqrt(Math.Pow(boreholls[i].X - boreholls[i - 1].X, 2) + Math.Pow(boreholls[i].Y - boreholls[i - 1].Y, 2)));
        }
        var top = boreholls.Max(boreholl => boreholl.Z);
        // The lowest bottom is Z minus the last layer's bottom, so every boreholl needs at least
        // one layer.
        var bottom = boreholls.Min(boreholl => boreholl.Z - boreholl.Layers.Last().Bottom);
        var horizontalScale = ScaleFor(distances.Last(), 620);
        var verticalScale = ScaleFor(top - bottom, 900);
        // Turns elevation into a pixel row, with the top elevation at y 60 and depth growing
        // downward.
        float Y(double z) => 60 + (float)(top - z) * PixelsPerMetre(verticalScale);
        // Boundary k of boreholl i: k = 0 is its top Z, and k ≥ 1 is Z minus the bottom of layer k
        // − 1.
        PointF Point(int i, int k) => new(80 + (float)distances[i] * PixelsPerMetre(horizontalScale), Y(boreholls[i].Z - (k == 0 ? 0 : boreholls[i].Layers[k - 1].Bottom)));
        var image = new Bitmap(740, (int)Y(bottom) + 30);
        // Gridlines start at the bottom rounded down to a whole metre.
        var graphics = Sheet(image, Math.Floor(bottom), top, verticalScale / 100.0, Y);
        graphics.DrawString("Профиль " + profile.Name, LabelFont, Brushes.Black, 0, 0);
        for (var i = 0; i < boreholls.Count; i++)
        {
            var layers = boreholls[i].Layers;
            // Only layer indexes that both neighbours have are joined, and extra layers show only
            // on the deeper column's line. The last boreholl has no right neighbour, so it adds no
            // polygons.
            for (var k = 0; i + 1 < boreholls.Count && k < Math.Min(layers.Count, boreholls[i + 1].Layers.Count); k++)
            {
                var polygon = new[] { Point(i, k), Point(i + 1, k), Point(i + 1, k + 1), Point(i, k + 1) };
                graphics.FillPolygon(SoilBrush(layers[k].Soil), polygon);
                graphics.DrawString(layers[k].Soil, LabelFont, Brushes.Black, (polygon[0].X + polygon[1].X) / 2 - 20, (polygon[0].Y + polygon[3].Y) / 2 - 6);
            }
            graphics.DrawLine(new Pen(Color.Black, 3), Point(i, 0), Point(i, layers.Count));
            graphics.DrawString(boreholls[i].Name, LabelFont, Brushes.Black, Point(i, 0).X - 10, Point(i, 0).Y - 16);
        }
        showReport(Paper.A4, "", [image], new[] { "гор. 1:" + horizontalScale + ", верт. 1:" + verticalScale });
    }
}
