/*
 * Reads the first layer of a vector file into a table of strings through Ogr, with an optional GML
 * geometry column.
 */
namespace DRARARO_Drawer.Utils;

public class ImportDataFromTAB
{
    public DataTable ImportData(string filePath) => Ogr.ReadTable(filePath, false);

    public DataTable ImportDataWithGML(string filePath) => Ogr.ReadTable(filePath, true);
}
