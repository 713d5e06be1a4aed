/*
 * Shared application state and helpers: the base folder, a dataset loaded once from the XML data
 * file, a settings lookup, an error log appended to a file, and warning boxes.
 */
namespace DRARARO_Utils;

public static class CommonUtils
{
    public static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;

    public static readonly DataSet Data = new();

    static CommonUtils()
    {
        // Runs on first use of CommonUtils. A missing or unreadable file makes the type
        // initializer throw.
        Data.ReadXml(Path.Combine(Folder, "TorroDex.Data.xml"));
    }

    /// <summary>
    /// [0] throws IndexOutOfRangeException when no setting has that name.
    /// </summary>
    public static DataRow GetSystemSettingRow(string name) => Data.Tables["system_settings"].Select("name = '" + name + "'")[0];
}

public class ErrorLog
{
    /// <summary>
    /// Each error is appended as one line with the local time.
    /// </summary>
    public void LogError(Exception exception) => File.AppendAllText(Path.Combine(CommonUtils.Folder, "TorroDex.log"), DateTime.Now + " " + exception + Environment.NewLine);
}

public static class ShowMessage
{
    public static void ShowWarning(string text) => MessageBox.Show(text, "Предупреждение", MessageBoxButtons.OK, MessageBoxIcon.Warning);
}
