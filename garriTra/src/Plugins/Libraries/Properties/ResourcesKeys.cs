/*
 * Holds each ColorLibrary, MsoThemeColorSchemeIndex and SmartDiagram string key of Resources as a
 * constant whose value equals its own name. A misspelled constant name fails to compile, but the
 * value must still match the entry in the resource file.
 */
namespace garriTra.Plugins.Libraries.Properties {
    
    /// <summary>
    /// Because these are const, each value is copied into every calling assembly at compile time,
    /// so a changed value is seen only after those assemblies are rebuilt.
    /// </summary>
    public class ResourcesKeys {
        /// <summary>
        /// Keys are grouped by the prefix before the first underscore, in the same order as the
        /// matching properties of Resources.
        /// </summary>
        public const string ColorLibrary_ApplyToAllSlides = "ColorLibrary_ApplyToAllSlides";
        public const string ColorLibrary_ApplyToSelectedSlides = "ColorLibrary_ApplyToSelectedSlides";
        public const string ColorLibrary_DeleteColorScheme = "ColorLibrary_DeleteColorScheme";
        public const string ColorLibrary_EditColorScheme = "ColorLibrary_EditColorScheme";
        public const string ColorLibrary_NewColorScheme = "ColorLibrary_NewColorScheme";
        public const string ColorLibrary_OpenFileLocation = "ColorLibrary_OpenFileLocation";
        /// <summary>
        /// Passing one of these to Resources.ResourceManager.GetString with Resources.Culture gives
        /// the same text as the matching property, since both hand the same key to the same
        /// manager.
        /// </summary>
        public const string MsoThemeColorSchemeIndex_msoThemeAccent1 = "MsoThemeColorSchemeIndex_msoThemeAccent1";
        public const string MsoThemeColorSchemeIndex_msoThemeAccent2 = "MsoThemeColorSchemeIndex_msoThemeAccent2";
        public const string MsoThemeColorSchemeIndex_msoThemeAccent3 = "MsoThemeColorSchemeIndex_msoThemeAccent3";
        public const string MsoThemeColorSchemeIndex_msoThemeAccent4 = "MsoThemeColorSchemeIndex_msoThemeAccent4";
        public const string MsoThemeColorSchemeIndex_msoThemeAccent5 = "MsoThemeColorSchemeIndex_msoThemeAccent5";
        public const string MsoThemeColorSchemeIndex_msoThemeAccent6 = "MsoThemeColorSchemeIndex_msoThemeAccent6";
        public const string MsoThemeColorSchemeIndex_msoThemeDark1 = "MsoThemeColorSchemeIndex_msoThemeDark1";
        public const string MsoThemeColorSchemeIndex_msoThemeDark2 = "MsoThemeColorSchemeIndex_msoThemeDark2";
        public const string MsoThemeColorSchemeIndex_msoThemeFollowedHyperlink = "MsoThemeColorSchemeIndex_msoThemeFollowedHyperlink";
        public const string MsoThemeColorSchemeIndex_msoThemeHyperlink = "MsoThemeColorSchemeIndex_msoThemeHyperlink";
        public const string MsoThemeColorSchemeIndex_msoThemeLight1 = "MsoThemeColorSchemeIndex_msoThemeLight1";
        public const string MsoThemeColorSchemeIndex_msoThemeLight2 = "MsoThemeColorSchemeIndex_msoThemeLight2";
        public const string SmartDiagramLibraryEditor_Add = "SmartDiagramLibraryEditor_Add";
        public const string SmartDiagramLibraryEditor_Advanced = "SmartDiagramLibraryEditor_Advanced";
        public const string SmartDiagramLibraryEditor_DecimalDigits = "SmartDiagramLibraryEditor_DecimalDigits";
        public const string SmartDiagramLibraryEditor_Delete = "SmartDiagramLibraryEditor_Delete";
        public const string SmartDiagramLibraryEditor_EmptyDescription = "SmartDiagramLibraryEditor_EmptyDescription";
        public const string SmartDiagramLibraryEditor_EmptyTitle = "SmartDiagramLibraryEditor_EmptyTitle";
        public const string SmartDiagramLibraryEditor_HidePercent = "SmartDiagramLibraryEditor_HidePercent";
        public const string SmartDiagramLibraryEditor_HideText = "SmartDiagramLibraryEditor_HideText";
        /// <summary>
        /// The Maximum key carries the Editor prefix while the Minimum key further down does not,
        /// so the two keys cannot be formed from one shared prefix.
        /// </summary>
        public const string SmartDiagramLibraryEditor_Maximum = "SmartDiagramLibraryEditor_Maximum";
        public const string SmartDiagramLibraryEditor_SelectIcons = "SmartDiagramLibraryEditor_SelectIcons";
        public const string SmartDiagramLibraryEditor_SeriesLabel = "SmartDiagramLibraryEditor_SeriesLabel";
        public const string SmartDiagramLibraryEditor_ValueLabel = "SmartDiagramLibraryEditor_ValueLabel";
        public const string SmartDiagramLibrary_Editor = "SmartDiagramLibrary_Editor";
        public const string SmartDiagramLibrary_Minimum = "SmartDiagramLibrary_Minimum";
        /// <summary>
        /// A key with no entry in any resource set makes GetString return null, so a constant added
        /// here without a matching entry produces null text rather than an error.
        /// </summary>
        public const string SmartDiagramLibrary_Open = "SmartDiagramLibrary_Open";
    }
}
