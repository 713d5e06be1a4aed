/*
 * Reads a TAB file into a DataTable using a new ImportDataFromTAB importer on each call, calling
 * ImportDataWithGML only when withGML is true.
 */
using DRARARO_Drawer.Utils;

namespace TorroDex
{
    public static class ImportDataUtils
    {
        public static DataTable ImportDataFromTABFile(string filePath, bool withGML = false)
        {
            var importer = new ImportDataFromTAB();

            // With the default false, the plain ImportData path runs.
            if (!withGML)
            {
                return importer.ImportData(filePath);
            }
            else
            {
                return importer.ImportDataWithGML(filePath);
            }
        }
    }
}
