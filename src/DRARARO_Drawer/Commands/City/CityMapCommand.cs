using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DRARARO_Domain.BusinessEntities;
using DRARARO_Domain.GeoEntities;
using DRARARO_Utils;
using DRARARO_Utils.Consts;
using DRARARO_Utils.PrintServices;
using ShowPrintReport = System.Action<DRARARO_Utils.PrintServices.Paper, string, System.Collections.Generic.List<System.Drawing.Image>, string>;

namespace DRARARO_Drawer.Commands.City
{
    public abstract class CityMapCommand : Command
    {
        protected readonly List<Boreholl> layer = CommonUtils.Data.Tables["boreholls"].Rows.Cast<DataRow>().Select(row => new Boreholl
        {
            Id = int.Parse((string)row["id"]),
            Name = (string)row["name"],
            BorehollKind = (BorehollKind)Enum.Parse(typeof(BorehollKind), (string)row["kind"]),
            X = double.Parse((string)row["x"], CultureInfo.InvariantCulture),
            Y = double.Parse((string)row["y"], CultureInfo.InvariantCulture)
        }).ToList();

        protected readonly List<int> marked = new List<int>(), picked = new List<int>();
        protected readonly List<Hole[]> lines = new List<Hole[]>();
        protected readonly List<Hole> holes = new List<Hole>();
        protected Predicate<Boreholl> pickable;
        protected string title = "Карта города";
        private readonly Form host;
        private readonly ShowPrintReport showPrintReport;
        private readonly PictureBox map = new PictureBox { Dock = DockStyle.Fill };
        private double left, top, metresPerPixel;

        protected CityMapCommand(Form host, ShowPrintReport showPrintReport)
            : base("OpenCityMap")
        {
            this.host = host;
            this.showPrintReport = showPrintReport;
        }

        public Action<BorehollOrderResultInfo> OpenInfo { get; set; }

        public event Action<List<int>> BorehollsSelected;

        internal int Zoom => (int)Math.Round(metresPerPixel * 96 / 0.0254);

        protected virtual int MinimumZoom => 1;

        protected override void ExecuteCore()
        {
            var form = new Form { Text = title, Size = new Size(800, 640), Owner = host, Tag = this };
            var tools = new ToolStrip();
            tools.Items.Add("Печать", null, (sender, e) =>
            {
                var image = new Bitmap(map.Width, map.Height);
                Draw(Graphics.FromImage(image));
                showPrintReport(Paper.A4, "", new List<Image> { image }, "1:" + Zoom);
            });
            if (pickable != null)
            {
                tools.Items.Add("Выбрать", null, (sender, e) =>
                {
                    Confirm();
                    form.Close();
                });
            }
            map.Paint += (sender, e) => Draw(e.Graphics);
            map.MouseClick += (sender, e) =>
            {
                var boreholl = At(e.Location);
                if (boreholl != null && pickable?.Invoke(boreholl) == true && !picked.Remove(boreholl.Id))
                {
                    picked.Add(boreholl.Id);
                }
                map.Invalidate();
            };
            map.MouseDoubleClick += (sender, e) =>
            {
                var boreholl = At(e.Location);
                if (boreholl != null)
                {
                    OpenInfo?.Invoke(Info(boreholl.Id));
                }
            };
            form.Controls.Add(map);
            form.Controls.Add(tools);
            form.Show();
            Fit();
        }

        internal PointF ToScreen(Hole hole) => new PointF(30 + (float)((hole.X - left) / metresPerPixel), 30 + (float)((top - hole.Y) / metresPerPixel));

        protected virtual void Confirm() => BorehollsSelected?.Invoke(picked.ToList());

        protected virtual BorehollOrderResultInfo Info(int id) => new BorehollOrderResultInfo { BorehollId = id };

        protected virtual void DrawOver(Graphics graphics)
        {
        }

        protected void AddProfiles(IEnumerable<Profile> profiles)
        {
            foreach (var chain in profiles.SelectMany(profile => profile.ActualChains))
            {
                lines.Add(new Hole[] { chain.From, chain.To });
                marked.AddRange(new[] { chain.From.Id, chain.To.Id });
            }
        }

        protected void AddProfiles(IEnumerable<ProfileInfo> profiles) => lines.AddRange(profiles.Select(profile => profile.Holes.ToArray()));

        private void Fit()
        {
            var points = layer.Concat(holes).Concat(lines.SelectMany(line => line)).ToList();
            left = points.Min(point => point.X);
            top = points.Max(point => point.Y);
            var width = (points.Max(point => point.X) - left) / (map.Width - 60);
            metresPerPixel = Math.Max(Math.Max(width, (top - points.Min(point => point.Y)) / (map.Height - 60)), MinimumZoom * 0.0254 / 96);
        }

        private Boreholl At(Point location) => layer.FirstOrDefault(boreholl => Math.Abs(ToScreen(boreholl).X - location.X) < 6 && Math.Abs(ToScreen(boreholl).Y - location.Y) < 6);

        private void Draw(Graphics graphics)
        {
            Fit();
            graphics.Clear(Color.White);
            foreach (var line in lines)
            {
                graphics.DrawLines(new Pen(Color.Green, 2), line.Select(ToScreen).ToArray());
            }
            foreach (var hole in holes)
            {
                graphics.FillRectangle(Brushes.Black, ToScreen(hole).X - 4, ToScreen(hole).Y - 4, 8, 8);
                graphics.DrawString(hole.Name + " " + hole.Z, SystemFonts.DefaultFont, Brushes.Black, ToScreen(hole).X + 5, ToScreen(hole).Y + 2);
            }
            DrawOver(graphics);
            foreach (var boreholl in layer)
            {
                var brush = picked.Contains(boreholl.Id) ? Brushes.Blue : marked.Contains(boreholl.Id) ? Brushes.Red : Brushes.Gray;
                graphics.FillEllipse(brush, ToScreen(boreholl).X - 4, ToScreen(boreholl).Y - 4, 8, 8);
                graphics.DrawString(boreholl.Name, SystemFonts.DefaultFont, brush, ToScreen(boreholl).X + 5, ToScreen(boreholl).Y - 14);
            }
        }
    }
}
