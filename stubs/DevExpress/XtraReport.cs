// Stand-in for DevExpress XtraReports' report engine: rows of cells and pictures laid out on A4 page images.
using System.Drawing.Imaging;
using DevExpress.XtraPrinting;
using NPOI.HSSF.UserModel;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace DevExpress.XtraReports.UI;

public class XtraReport
{
    public List<object[]> Rows { get; } = [];

    public List<Page> Pages { get; } = [];

    public PaperKind PaperKind { get; set; }

    public string PrinterName { get; set; } = "";

    public void AddRow(params object[] cells) => Rows.Add(cells);

    public void AddTable(string title, DataTable table)
    {
        AddRow(title);
        AddRow(table.Columns.Cast<DataColumn>().Select(column => column.Caption).ToArray());
        foreach (DataRow row in table.Rows)
        {
            AddRow(row.ItemArray);
        }
    }

    public void CreateDocument()
    {
        Pages.Clear();
        Graphics graphics = null;
        var top = 2000f;
        foreach (var row in Rows)
        {
            var image = row[0] as Image;
            var height = image == null ? 20 : image.Height * Math.Min(1, 747f / image.Width);
            if (top + height > 1129)
            {
                Pages.Add(new Page(new Bitmap(827, 1169)));
                graphics = Graphics.FromImage(Pages.Last().Image);
                graphics.Clear(Color.White);
                top = 40;
            }
            if (image != null)
            {
                graphics.DrawImage(image, 40, top, Math.Min(747, image.Width), height);
            }
            for (var i = 0; image == null && i < row.Length; i++)
            {
                graphics.DrawString(row[i] + "", SystemFonts.DefaultFont, Brushes.Black, new RectangleF(40 + i * 747 / row.Length, top, 747 / row.Length, height));
            }
            top += height;
        }
    }

    public void ShowPreview()
    {
        if (Pages.Count == 0)
        {
            CreateDocument();
        }
        var form = new Form { Text = "Просмотр", Size = new Size(880, 900), AutoScroll = true, Tag = this };
        for (var i = 0; i < Pages.Count; i++)
        {
            form.Controls.Add(new PictureBox { Image = Pages[i].Image, Bounds = new Rectangle(0, i * 1180, 827, 1169) });
        }
        form.Show();
    }

    /// <summary>
    /// Pages are not built here, unlike DevExpress, whose print tool creates the document first
    /// when needed.
    /// </summary>
    public void Print()
    {
        var index = 0;
        var document = new PrintDocument();
        if (PrinterName != "")
        {
            document.PrinterSettings.PrinterName = PrinterName;
        }
        document.PrintPage += (sender, e) =>
        {
            e.Graphics.DrawImage(Pages[index++].Image, e.PageBounds);
            e.HasMorePages = index < Pages.Count;
        };
        document.Print();
    }

    /// <summary>
    /// Pages are not built here, unlike DevExpress, which creates the document before exporting.
    /// Pages are also saved as pictures, while DevExpress exports the report's content.
    /// </summary>
    public void ExportToPdf(string path)
    {
        var document = new PdfDocument();
        foreach (var page in Pages)
        {
            var stream = new MemoryStream();
            page.Image.Save(stream, ImageFormat.Png);
            var pdfPage = document.AddPage();
            using var graphics = XGraphics.FromPdfPage(pdfPage);
            graphics.DrawImage(XImage.FromStream(stream), 0, 0, pdfPage.Width.Point, pdfPage.Height.Point);
        }
        document.Save(path);
    }

    public void ExportToXls(string path)
    {
        var workbook = new HSSFWorkbook();
        var sheet = workbook.CreateSheet();
        for (var i = 0; i < Rows.Count; i++)
        {
            for (var j = 0; j < Rows[i].Length; j++)
            {
                (sheet.GetRow(i) ?? sheet.CreateRow(i)).CreateCell(j).SetCellValue(Rows[i][j] + "");
            }
        }
        using var stream = File.Create(path);
        workbook.Write(stream);
    }

    public void BeginUpdate()
    {
    }

    public void EndUpdate()
    {
    }
}
