namespace DRARARO_Reporting.Passports;

public class BorehollPassport : XtraReport
{
    public void BindData(Boreholl boreholl, Dictionary<LabTypes, DataTable> labTables)
    {
        AddRow("Паспорт скважины " + boreholl.Name);
        AddRow("X", boreholl.X, "Y", boreholl.Y, "Отметка устья", boreholl.Z);
    }
}

public class BorehollPassportLayers : XtraReport
{
    public void BindData(Boreholl boreholl, Dictionary<LabTypes, DataTable> labTables)
    {
        AddRow("Скважина " + boreholl.Name + ". Слои");
        AddRow("Подошва, м", "Грунт");
        foreach (var layer in boreholl.Layers)
        {
            AddRow(layer.Bottom, layer.Soil);
        }
    }
}

public class BorehollPassportProbes : XtraReport
{
    public void BindData(Boreholl boreholl, Dictionary<LabTypes, DataTable> labTables)
    {
        AddRow("Скважина " + boreholl.Name + ". Зондирование");
        AddRow("Глубина, м", "Лобовое сопротивление", "Боковое сопротивление");
        foreach (var probe in boreholl.HeadResistanceProbes)
        {
            boreholl.LateralResistanceProbes.TryGetValue(probe.Key, out var lateral);
            AddRow(probe.Key, probe.Value, lateral);
        }
        AddTable("Лабораторные определения", labTables[LabTypes.Class5F29]);
    }
}

public class CityMapReport(Paper paper, string printerName) : PrintMapEmptyReport(paper, printerName)
{
}
