using System;
using System.Data;
using System.IO;

namespace DRARARO_Utils
{
    public static class CommonUtils
    {
        public static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;

        public static readonly DataSet Data = new DataSet();

        static CommonUtils()
        {
            Data.ReadXml(Path.Combine(Folder, "TorroDex.Data.xml"));
        }

        public static DataRow GetSystemSettingRow(string name) => Data.Tables["system_settings"].Select("name = '" + name + "'")[0];
    }
}
