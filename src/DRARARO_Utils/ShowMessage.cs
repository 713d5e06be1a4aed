using System.Windows.Forms;

namespace DRARARO_Utils
{
    public static class ShowMessage
    {
        public static void ShowWarning(string text) => MessageBox.Show(text, "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }
}
