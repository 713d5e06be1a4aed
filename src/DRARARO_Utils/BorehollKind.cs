/*
 * Boreholl kinds. The city map casts the number in the kind column straight to this enum.
 */
namespace DRARARO_Utils.Consts;

public enum BorehollKind
{
    MainBorehollKind,
    SimpleStaticSoundingBorehollKind,
    DynamicSoundingBorehollKind
}
