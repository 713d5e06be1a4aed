/*
 * Writes one GML geometry to id_reqNumber.dxf. The folder comes from the DXFExportFolder setting,
 * is taken relative to the application folder and is created when missing.
 */
namespace DRARARO_MapUtils.DXF;

public class FundOutDXFExport
{
    public void Export(int id, string reqNumber, string gml)
    {
        var folder = Directory.CreateDirectory(Path.Combine(CommonUtils.Folder, (string)CommonUtils.GetSystemSettingRow("DXFExportFolder")["val_str"]));
        Ogr.WriteDxf(Path.Combine(folder.FullName, id + "_" + reqNumber + ".dxf"), gml);
    }
}
