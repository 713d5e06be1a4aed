/*
 * Printed acts and registers built as rows: an acceptance act, an inventory nameplate, a fund-out
 * register and an inventory list. Each BindData appends rows in call order. Through AddTable, each
 * table gives a title row, a header row and one row per data row.
 */
namespace DRARARO_Reporting.Acts;

public class AcceptanceReport : XtraReport
{
    public void BindData(AcceptanceInfo info)
    {
        // Day.month.year, with dots taken literally.
        AddRow("Акт приёма-передачи, заказ № " + info.OrdId + " от " + info.AcceptanceDate.ToString("dd.MM.yyyy"));
        // Each call adds one row, split into equal-width cells: label, organisation, user.
        AddRow("Сдал", info.SendingOrganization, info.SendingUser);
        AddRow("Принял", info.ReceivingOrganization, info.ReceivingUser);
    }
}

public class InventoryNameplates : XtraReport
{
    public void BindData(int ordId)
    {
        AddRow("Инвентарная табличка", "Заказ № " + ordId);
    }
}

public class FundOutsReestr : XtraReport
{
    public void BindData(FundOutInfo fundOut, DataTable holes, DataTable staticProbes, DataTable dynamicProbes)
    {
        AddRow("Реестр, заявка № " + fundOut.ReqNumberWithDate);
        AddTable("Выработки", holes);
        AddTable("Статическое зондирование", staticProbes);
        AddTable("Динамическое зондирование", dynamicProbes);
    }
}

public class InventoryReport : XtraReport
{
    /// <summary>
    /// Sections come out in call order. Rows are only ever appended, so calling BindData twice
    /// repeats the whole content.
    /// </summary>
    public void BindData(InventoryInfo info, DataTable holes, DataTable staticProbes, DataTable dynamicProbes, DataTable stampTest, DataTable hydgeoTest, DataTable pressioTest)
    {
        AddRow("Опись, заказ № " + info.OrdId);
        AddTable("Выработки", holes);
        AddTable("Статическое зондирование", staticProbes);
        AddTable("Динамическое зондирование", dynamicProbes);
        AddTable("Штампы", stampTest);
        AddTable("Гидрогеология", hydgeoTest);
        AddTable("Прессиометрия", pressioTest);
    }
}
