namespace DRARARO_Utils.Consts
{
    public enum BorehollKind
    {
        MainBorehollKind,
        SimpleStaticSoundingBorehollKind,
        DynamicSoundingBorehollKind
    }
}

namespace DRARARO_Utils.Consts.Map.Geological
{
    public enum LabTypes
    {
        Class5F29
    }
}
