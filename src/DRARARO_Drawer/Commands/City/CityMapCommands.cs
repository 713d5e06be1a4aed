using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DRARARO_Domain.BusinessEntities;
using DRARARO_Domain.GeoEntities;
using DRARARO_Utils.Consts;
using ShowPrintReport = System.Action<DRARARO_Utils.PrintServices.Paper, string, System.Collections.Generic.List<System.Drawing.Image>, string>;

namespace DRARARO_Drawer.Commands.City
{
    public class OpenCityMapShowBoreholl : CityMapCommand
    {
        public OpenCityMapShowBoreholl(Form host, ShowPrintReport showPrintReport)
            : base(host, showPrintReport)
        {
        }

        public List<BorehollOrderResultInfo> BorehollsOrderResults { get; set; }

        public void SetEntitiesInfo(List<int> ids, List<Profile> profiles)
        {
            marked.AddRange(ids);
            AddProfiles(profiles);
        }

        protected override BorehollOrderResultInfo Info(int id)
        {
            return BorehollsOrderResults.Find(info => info.BorehollId == id) ?? base.Info(id);
        }
    }

    public class ShowBorehollsProfileToReport : CityMapCommand
    {
        public ShowBorehollsProfileToReport(Form host, ShowPrintReport showPrintReport)
            : base(host, showPrintReport)
        {
        }

        public void SetInfo(int ordId, List<Profile> profiles)
        {
            title = "Профили заказа № " + ordId;
            AddProfiles(profiles);
        }
    }

    public class OpenCityMapSelectBorehollsToAddToResult : CityMapCommand
    {
        public OpenCityMapSelectBorehollsToAddToResult(Form host, ShowPrintReport showPrintReport, BorehollKind borehollKind)
            : base(host, showPrintReport)
        {
            pickable = boreholl => boreholl.BorehollKind == borehollKind;
        }
    }

    public abstract class PickAreaCommand : CityMapCommand
    {
        private Action<string> saver;

        protected PickAreaCommand(Form host, ShowPrintReport showPrintReport, FundOutInfo fundOut)
            : base(host, showPrintReport)
        {
            title = "Заявка № " + fundOut.ReqNumberWithDate;
            pickable = boreholl => true;
        }

        public void SetSaver(Action<string> saver)
        {
            this.saver = saver;
        }

        protected override void Confirm()
        {
            base.Confirm();
            var area = layer.Where(boreholl => picked.Contains(boreholl.Id)).ToList();
            if (area.Count > 0)
            {
                saver(string.Format(CultureInfo.InvariantCulture, "<gml:Polygon><gml:outerBoundaryIs><gml:LinearRing><gml:coordinates>{0},{2} {1},{2} {1},{3} {0},{3} {0},{2}</gml:coordinates></gml:LinearRing></gml:outerBoundaryIs></gml:Polygon>",
                    area.Min(boreholl => boreholl.X) - 10, area.Max(boreholl => boreholl.X) + 10, area.Min(boreholl => boreholl.Y) - 10, area.Max(boreholl => boreholl.Y) + 10));
            }
        }
    }

    public class OpenCityMapSelectBorehollsToAddToFundOut : PickAreaCommand
    {
        public OpenCityMapSelectBorehollsToAddToFundOut(Form host, FundOutInfo fundOut, ShowPrintReport showPrintReport)
            : base(host, showPrintReport, fundOut)
        {
        }

        public static int MinZoom { get; set; } = 1;

        protected override int MinimumZoom => MinZoom;
    }

    public class OpenCityMapPrintSampleBoreholls : PickAreaCommand
    {
        public OpenCityMapPrintSampleBoreholls(Form host, FundOutInfo fundOut, ShowPrintReport showPrintReport, ShowPrintReport showSampleReport)
            : base(host, showSampleReport, fundOut)
        {
        }
    }

    public class OpenCityMapShowProfile : CityMapCommand
    {
        public OpenCityMapShowProfile(Form host, ShowPrintReport showPrintReport)
            : base(host, showPrintReport)
        {
        }

        public void SetProfile(Profile profile)
        {
            title = "Профиль " + profile.Name;
            AddProfiles(new[] { profile });
        }
    }

    public class OpenCityMapCreateProfile : CityMapCommand
    {
        private readonly Action<IEnumerable<KeyValuePair<int, int>>> addProfile;

        public OpenCityMapCreateProfile(Form host, ShowPrintReport showPrintReport, Action<IEnumerable<KeyValuePair<int, int>>> addProfile)
            : base(host, showPrintReport)
        {
            this.addProfile = addProfile;
        }

        public void Select(List<int> holeIds)
        {
            marked.AddRange(holeIds);
            pickable = boreholl => holeIds.Contains(boreholl.Id);
        }

        protected override void Confirm()
        {
            addProfile(picked.Zip(picked.Skip(1), (from, to) => new KeyValuePair<int, int>(from, to)).ToList());
        }
    }

    public class ShowIsoLinesCityMapCommand : CityMapCommand
    {
        private readonly List<Hole[]> isolines = new List<Hole[]>();

        public ShowIsoLinesCityMapCommand(Form host, List<Hole> holes, List<ProfileInfo> profiles, ShowPrintReport showPrintReport)
            : base(host, showPrintReport)
        {
            this.holes.AddRange(holes);
            AddProfiles(profiles);
        }

        protected override void ExecuteCore()
        {
            double left = holes.Min(hole => hole.X), right = holes.Max(hole => hole.X), bottom = holes.Min(hole => hole.Y), top = holes.Max(hole => hole.Y);
            double low = holes.Min(hole => hole.Z), high = holes.Max(hole => hole.Z);
            var grid = new Hole[41, 41];
            for (var i = 0; i < 41 * 41; i++)
            {
                var node = grid[i / 41, i % 41] = new Hole { X = left + (right - left) * (i / 41) / 40, Y = bottom + (top - bottom) * (i % 41) / 40 };
                var weights = holes.Select(hole => 1 / (Math.Pow(hole.X - node.X, 2) + Math.Pow(hole.Y - node.Y, 2) + 1e-9)).ToList();
                node.Z = holes.Select((hole, k) => hole.Z * weights[k]).Sum() / weights.Sum();
            }
            for (var level = 1; level < 10; level++)
            {
                var z = low + (high - low) * level / 10;
                for (var i = 0; i < 40 * 40; i++)
                {
                    int x = i / 40, y = i % 40;
                    var corners = new[] { grid[x, y], grid[x + 1, y], grid[x + 1, y + 1], grid[x, y + 1], grid[x, y] };
                    var crossings = corners.Zip(corners.Skip(1), (a, b) => new { a, b, t = (z - a.Z) / (b.Z - a.Z) })
                        .Where(edge => edge.t >= 0 && edge.t < 1)
                        .Select(edge => new Hole { X = edge.a.X + (edge.b.X - edge.a.X) * edge.t, Y = edge.a.Y + (edge.b.Y - edge.a.Y) * edge.t })
                        .ToList();
                    for (var k = 0; k + 1 < crossings.Count; k += 2)
                    {
                        isolines.Add(new[] { crossings[k], crossings[k + 1] });
                    }
                }
            }
            base.ExecuteCore();
        }

        protected override void DrawOver(Graphics graphics)
        {
            foreach (var isoline in isolines)
            {
                graphics.DrawLine(Pens.SaddleBrown, ToScreen(isoline[0]), ToScreen(isoline[1]));
            }
        }
    }

    public class ShowSoilsMapOnCityMapCommand : CityMapCommand
    {
        private static readonly Color[] Colors = { Color.Red, Color.Blue, Color.Green, Color.Orange, Color.Purple, Color.Brown, Color.Teal, Color.Magenta };
        private readonly Dictionary<int, List<Hole>> depthsData;

        public ShowSoilsMapOnCityMapCommand(Form host, Dictionary<int, List<Hole>> depthsData, double depth, List<ProfileInfo> profiles, ShowPrintReport showPrintReport)
            : base(host, showPrintReport)
        {
            this.depthsData = depthsData;
            title = "Распределение грунтов на глубине " + depth + " м";
            holes.AddRange(depthsData.Values.SelectMany(soilHoles => soilHoles));
            AddProfiles(profiles);
        }

        protected override void DrawOver(Graphics graphics)
        {
            var index = 0;
            foreach (var soil in depthsData)
            {
                var brush = new SolidBrush(Colors[index % Colors.Length]);
                foreach (var hole in soil.Value)
                {
                    graphics.FillRectangle(brush, ToScreen(hole).X - 5, ToScreen(hole).Y - 5, 10, 10);
                }
                graphics.FillRectangle(brush, 10, 10 + index * 16, 12, 12);
                graphics.DrawString("ИГЭ " + soil.Key, SystemFonts.DefaultFont, Brushes.Black, 26, 10 + index * 16);
                index++;
            }
        }
    }
}
