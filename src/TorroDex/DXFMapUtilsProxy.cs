/*
 * Starts a DXF export for one identifier, request number and GML text by delegating to a new
 * FundOutDXFExport.
 */
using DRARARO_MapUtils.DXF;

namespace TorroDex
{
    public class DXFMapUtilsProxy
    {
        public static void FundOutDXFExport(int id, string reqNumber, string gml)
        {
            var exporter = new FundOutDXFExport();
            exporter.Export(id, reqNumber, gml);
        }
    }
}
