// Stand-in for Office.Core (part of the Office interop assemblies): language settings and picture
// crop, as this tree uses them.
namespace Microsoft.Office.Core
{
    /// <summary>LanguageID is an indexed property in Office; callers write LanguageID[id] or settings[id].</summary>
    public interface LanguageSettings
    {
        LanguageIDs LanguageID { get; }
        int this[MsoAppLanguageID Id] { get; }
        MsoTriState LanguagePreferredForEditing(MsoLanguageID lid);
    }

    /// <summary>The indexed LanguageID property of LanguageSettings.</summary>
    public interface LanguageIDs
    {
        int this[MsoAppLanguageID Id] { get; }
    }

    public enum MsoLanguageID
    {
        msoLanguageIDMixed = -2,
        msoLanguageIDNone = 0,
        msoLanguageIDNoProofing = 1024,
        msoLanguageIDEnglishUS = 1033,
        msoLanguageIDSimplifiedChinese = 2052,
        msoLanguageIDChineseHongKongSAR = 3076,
        msoLanguageIDTraditionalChinese = 1028,
        msoLanguageIDJapanese = 1041,
    }

    public interface Crop
    {
        float PictureOffsetX { get; set; }
        float PictureOffsetY { get; set; }
        float PictureWidth { get; set; }
        float PictureHeight { get; set; }
        float ShapeLeft { get; set; }
        float ShapeTop { get; set; }
        float ShapeWidth { get; set; }
        float ShapeHeight { get; set; }
    }
}
