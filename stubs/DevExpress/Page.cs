// Stand-in for DevExpress XtraPrinting's page: one laid-out page image.
using System.Drawing;

namespace DevExpress.XtraPrinting
{
    public class Page
    {
        public Page(Image image)
        {
            Image = image;
        }

        public Image Image { get; }
    }
}
