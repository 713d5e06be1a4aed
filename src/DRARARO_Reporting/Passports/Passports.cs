/*
 * Sections of a boreholl passport: a header with coordinates, the soil layer column and the static
 * probe graph with a laboratory table. The drawers run inside BindData, so each call draws new
 * images.
 */
using DRARARO_Drawer.GraphicalFormBuilders;

namespace DRARARO_Reporting.Passports;

public class BorehollPassport : XtraReport
{
    public void BindData(Boreholl boreholl, Dictionary<LabTypes, DataTable> labTables)
    {
        AddRow("Паспорт скважины " + boreholl.Name);
        AddRow("X", boreholl.X, "Y", boreholl.Y, "Z", boreholl.Z);
    }
}

public class BorehollPassportLayers : XtraReport
{
    public void BindData(Boreholl boreholl, Dictionary<LabTypes, DataTable> labTables)
    {
        AddRow("Скважина " + boreholl.Name + ", слои");
        // The column drawer takes its depth from the deepest layer, so the boreholl needs layers.
        AddRow(new GeoColumnReportBuilder().Draw(boreholl));
    }
}

public class BorehollPassportProbes : XtraReport
{
    public void BindData(Boreholl boreholl, Dictionary<LabTypes, DataTable> labTables)
    {
        AddRow("Скважина " + boreholl.Name + ", зондирование");
        AddRow(new StaticProbesDrawer().Draw(boreholl));
        // labTables must hold a Class5F29 entry, or the indexer throws KeyNotFoundException.
        AddTable("Лабораторные определения", labTables[LabTypes.Class5F29]);
    }
}

public class CityMapReport(Paper paper, string printerName) : PrintMapEmptyReport(paper, printerName)
{
}
