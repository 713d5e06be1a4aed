using System;
using System.IO;

namespace DRARARO_Utils
{
    public class ErrorLog
    {
        public void LogError(Exception exception) => File.AppendAllText(Path.Combine(CommonUtils.Folder, "TorroDex.log"), DateTime.Now + " " + exception + Environment.NewLine);
    }
}
