// Stand-in for DevExpress XtraPrinting's page: one laid-out page image.
namespace DevExpress.XtraPrinting;

public class Page(Image image)
{
    public Image Image { get; } = image;
}
