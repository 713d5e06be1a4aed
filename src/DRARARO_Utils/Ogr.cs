/*
 * Calls the GDAL/OGR C library to read the first layer of a vector file into a DataTable of
 * strings, and to write one GML geometry into a new DXF file. Both methods register the drivers
 * first. Handles the library gives to the caller are released by the matching destroy or free call
 * once read.
 */
using System.Runtime.InteropServices;

namespace DRARARO_Utils;

internal static class Ogr
{
    private const string Gdal = "libgdal.so.32";

    public static DataTable ReadTable(string path, bool withGML)
    {
        OGRRegisterAll();
        // Opens read-only (update 0). A zero handle means no driver could open the path.
        var dataset = OGROpen(path, 0, IntPtr.Zero);
        if (dataset == IntPtr.Zero)
        {
            throw new IOException("Не удалось открыть таблицу " + path);
        }
        // Only layer 0 is read.
        var layer = OGR_DS_GetLayer(dataset, 0);
        var definition = OGR_L_GetLayerDefn(layer);
        var table = new DataTable();
        for (var i = 0; i < OGR_FD_GetFieldCount(definition); i++)
        {
            // Name pointers belong to the field definition, so they are copied and not freed.
            table.Columns.Add(Marshal.PtrToStringAnsi(OGR_Fld_GetNameRef(OGR_FD_GetFieldDefn(definition, i))));
        }
        if (withGML)
        {
            // The GML column is added after the fields, so field index i still matches column i.
            table.Columns.Add("GML");
        }
        IntPtr feature;
        // GetNextFeature hands each feature to the caller, so it is destroyed at the end of the
        // loop.
        while ((feature = OGR_L_GetNextFeature(layer)) != IntPtr.Zero)
        {
            var row = table.Rows.Add();
            for (var i = 0; i < OGR_FD_GetFieldCount(definition); i++)
            {
                row[i] = Marshal.PtrToStringAnsi(OGR_F_GetFieldAsString(feature, i));
            }
            if (withGML)
            {
                // The geometry reference belongs to the feature. The GML text is allocated by the
                // library, copied, then freed with VSIFree.
                var gml = OGR_G_ExportToGML(OGR_F_GetGeometryRef(feature));
                row["GML"] = Marshal.PtrToStringAnsi(gml);
                VSIFree(gml);
            }
            OGR_F_Destroy(feature);
        }
        OGR_DS_Destroy(dataset);
        return table;
    }

    public static void WriteDxf(string path, string gml)
    {
        OGRRegisterAll();
        var dataset = OGR_Dr_CreateDataSource(OGRGetDriverByName("DXF"), path, IntPtr.Zero);
        if (dataset == IntPtr.Zero)
        {
            throw new IOException("Не удалось создать файл " + path);
        }
        // A layer with no spatial reference and geometry type 0 (unknown), which accepts any
        // geometry.
        var layer = OGR_DS_CreateLayer(dataset, "entities", IntPtr.Zero, 0, IntPtr.Zero);
        var feature = OGR_F_Create(OGR_L_GetLayerDefn(layer));
        // SetGeometryDirectly passes the parsed geometry to the feature, which then owns it.
        OGR_F_SetGeometryDirectly(feature, OGR_G_CreateFromGML(gml));
        // CreateFeature copies the feature into the layer, so the caller still owns it and
        // destroys it next.
        OGR_L_CreateFeature(layer, feature);
        OGR_F_Destroy(feature);
        // Destroying the data source writes and closes the DXF file.
        OGR_DS_Destroy(dataset);
    }

    [DllImport(Gdal)] static extern void OGRRegisterAll();
    [DllImport(Gdal)] static extern IntPtr OGROpen(string path, int update, IntPtr driver);
    [DllImport(Gdal)] static extern IntPtr OGRGetDriverByName(string name);
    [DllImport(Gdal)] static extern IntPtr OGR_Dr_CreateDataSource(IntPtr driver, string path, IntPtr options);
    [DllImport(Gdal)] static extern IntPtr OGR_DS_GetLayer(IntPtr dataset, int index);
    [DllImport(Gdal)] static extern IntPtr OGR_DS_CreateLayer(IntPtr dataset, string name, IntPtr reference, int type, IntPtr options);
    [DllImport(Gdal)] static extern void OGR_DS_Destroy(IntPtr dataset);
    [DllImport(Gdal)] static extern IntPtr OGR_L_GetLayerDefn(IntPtr layer);
    [DllImport(Gdal)] static extern IntPtr OGR_L_GetNextFeature(IntPtr layer);
    [DllImport(Gdal)] static extern int OGR_L_CreateFeature(IntPtr layer, IntPtr feature);
    [DllImport(Gdal)] static extern int OGR_FD_GetFieldCount(IntPtr definition);
    [DllImport(Gdal)] static extern IntPtr OGR_FD_GetFieldDefn(IntPtr definition, int index);
    [DllImport(Gdal)] static extern IntPtr OGR_Fld_GetNameRef(IntPtr field);
    [DllImport(Gdal)] static extern IntPtr OGR_F_Create(IntPtr definition);
    [DllImport(Gdal)] static extern IntPtr OGR_F_GetFieldAsString(IntPtr feature, int index);
    [DllImport(Gdal)] static extern IntPtr OGR_F_GetGeometryRef(IntPtr feature);
    [DllImport(Gdal)] static extern int OGR_F_SetGeometryDirectly(IntPtr feature, IntPtr geometry);
    [DllImport(Gdal)] static extern void OGR_F_Destroy(IntPtr feature);
    [DllImport(Gdal)] static extern IntPtr OGR_G_CreateFromGML(string gml);
    [DllImport(Gdal)] static extern IntPtr OGR_G_ExportToGML(IntPtr geometry);
    [DllImport(Gdal)] static extern void VSIFree(IntPtr pointer);
}
