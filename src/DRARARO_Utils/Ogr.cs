using System;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;

namespace DRARARO_Utils
{
    internal static class Ogr
    {
        private const string Gdal = "libgdal.so.32";

        public static DataTable ReadTable(string path, bool withGML)
        {
            GDALAllRegister();
            var dataset = GDALOpenEx(path, 4, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            if (dataset == IntPtr.Zero)
            {
                throw new IOException("Не удалось открыть таблицу " + path);
            }
            var layer = GDALDatasetGetLayer(dataset, 0);
            var definition = OGR_L_GetLayerDefn(layer);
            var table = new DataTable(Path.GetFileNameWithoutExtension(path));
            for (var i = 0; i < OGR_FD_GetFieldCount(definition); i++)
            {
                table.Columns.Add(Marshal.PtrToStringAnsi(OGR_Fld_GetNameRef(OGR_FD_GetFieldDefn(definition, i))));
            }
            if (withGML)
            {
                table.Columns.Add("GML");
            }
            IntPtr feature;
            while ((feature = OGR_L_GetNextFeature(layer)) != IntPtr.Zero)
            {
                var row = table.Rows.Add();
                for (var i = 0; i < OGR_FD_GetFieldCount(definition); i++)
                {
                    row[i] = Marshal.PtrToStringAnsi(OGR_F_GetFieldAsString(feature, i));
                }
                if (withGML)
                {
                    var gml = OGR_G_ExportToGML(OGR_F_GetGeometryRef(feature));
                    row["GML"] = Marshal.PtrToStringAnsi(gml);
                    VSIFree(gml);
                }
                OGR_F_Destroy(feature);
            }
            GDALClose(dataset);
            return table;
        }

        public static void WriteDxf(string path, string gml)
        {
            GDALAllRegister();
            var dataset = GDALCreate(GDALGetDriverByName("DXF"), path, 0, 0, 0, 0, IntPtr.Zero);
            if (dataset == IntPtr.Zero)
            {
                throw new IOException("Не удалось создать файл " + path);
            }
            var layer = GDALDatasetCreateLayer(dataset, "entities", IntPtr.Zero, 0, IntPtr.Zero);
            var feature = OGR_F_Create(OGR_L_GetLayerDefn(layer));
            OGR_F_SetGeometryDirectly(feature, OGR_G_CreateFromGML(gml));
            OGR_L_CreateFeature(layer, feature);
            OGR_F_Destroy(feature);
            GDALClose(dataset);
        }

        [DllImport(Gdal)] static extern void GDALAllRegister();
        [DllImport(Gdal)] static extern IntPtr GDALOpenEx(string path, uint flags, IntPtr drivers, IntPtr options, IntPtr siblings);
        [DllImport(Gdal)] static extern IntPtr GDALCreate(IntPtr driver, string path, int width, int height, int bands, int type, IntPtr options);
        [DllImport(Gdal)] static extern IntPtr GDALGetDriverByName(string name);
        [DllImport(Gdal)] static extern IntPtr GDALDatasetGetLayer(IntPtr dataset, int index);
        [DllImport(Gdal)] static extern IntPtr GDALDatasetCreateLayer(IntPtr dataset, string name, IntPtr reference, int type, IntPtr options);
        [DllImport(Gdal)] static extern void GDALClose(IntPtr dataset);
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
}
