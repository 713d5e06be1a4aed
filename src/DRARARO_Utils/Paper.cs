/*
 * Gives the A4 paper size the same number as PaperKind.A4.
 */
namespace DRARARO_Utils.PrintServices;

public enum Paper
{
    A4 = (int)PaperKind.A4
}
