using DRARARO_MapUtils.DXF;

namespace TorroDex
{
    public class DXFMapUtilsProxy
    {
        public static void FundOutDXFExport(int iFO_ID, string sFO_REQ_NMB, string sFO_GML)
        {
            var objFODXFr = new FundOutDXFExport();
            objFODXFr.Export(iFO_ID, sFO_REQ_NMB, sFO_GML);
        }
    }
}
