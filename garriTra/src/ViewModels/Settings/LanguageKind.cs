/*
 * Values are Windows locale IDs, for example English 1033 and Simplified Chinese 2052, and Auto is
 * 0.
 */
namespace garriTra.ViewModels.Settings
{
    public enum LanguageKind
    {
        Auto = 0,
        English = 1033,
        SimplifiedChinese = 2052,
        TraditionalChinese = 1028,
        French = 1036,
        German = 1031,
        Japanese = 1041,
        Korean = 1042,
        Portuguese = 2070,
        Russian = 1049,
        Spanish = 3082,
    }
}
