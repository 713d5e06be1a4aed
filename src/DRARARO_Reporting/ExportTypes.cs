/*
 * Export formats; PDF is the only value.
 */
namespace DRARARO_Reporting;

public enum ExportTypes
{
    PDF
}
