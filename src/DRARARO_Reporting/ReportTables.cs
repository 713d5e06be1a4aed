using System.Data;
using System.Linq;
using DevExpress.XtraReports.UI;

namespace DRARARO_Reporting
{
    internal static class ReportTables
    {
        public static void AddTable(this XtraReport report, string title, DataTable table)
        {
            report.AddRow(title);
            report.AddRow(table.Columns.Cast<DataColumn>().Select(column => (object)column.Caption).ToArray());
            foreach (DataRow row in table.Rows)
            {
                report.AddRow(row.ItemArray);
            }
        }
    }
}
