/*
 * Kinds of laboratory tables, used as keys for the passport's lab tables.
 */
namespace DRARARO_Utils.Consts.Map.Geological;

public enum LabTypes
{
    Class5F29
}
