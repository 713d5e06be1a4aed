namespace DRARARO_Utils.PrintServices;

public enum Paper
{
    A4 = PaperKind.A4
}
