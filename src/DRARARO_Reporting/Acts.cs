using System.Data;
using DevExpress.XtraReports.UI;
using DRARARO_Domain.BusinessEntities;

namespace DRARARO_Reporting.Acts
{
    public class AcceptanceReport : XtraReport
    {
        public void BindData(AcceptanceInfo info)
        {
            AddRow("Акт приёма-передачи материалов по заказу № " + info.OrdId + " от " + info.AcceptanceDate.ToString("dd.MM.yyyy"));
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
            AddRow("Реестр выдачи материалов по заявке № " + fundOut.ReqNumberWithDate);
            this.AddTable("Выработки", holes);
            this.AddTable("Статическое зондирование", staticProbes);
            this.AddTable("Динамическое зондирование", dynamicProbes);
        }
    }

    public class InventoryReport : XtraReport
    {
        public void BindData(InventoryInfo info, DataTable holes, DataTable staticProbes, DataTable dynamicProbes, DataTable stampTest, DataTable hydgeoTest, DataTable pressioTest)
        {
            AddRow("Опись материалов заказа № " + info.OrdId + ". Объект: " + info.ObjectName);
            this.AddTable("Выработки", holes);
            this.AddTable("Статическое зондирование", staticProbes);
            this.AddTable("Динамическое зондирование", dynamicProbes);
            this.AddTable("Штамповые испытания", stampTest);
            this.AddTable("Гидрогеологические испытания", hydgeoTest);
            this.AddTable("Прессиометрические испытания", pressioTest);
        }
    }
}
