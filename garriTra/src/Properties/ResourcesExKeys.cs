/*
 * Holds string constants for language-kind and ribbon image entries, each constant's value being
 * exactly its own identifier, so code that references a member and code that reads the raw text
 * agree on one spelling. The constants carry no behaviour and share no state, and they are grouped
 * only by the prefix before the first underscore.
 */
namespace garriTra.Properties {
    /// <summary>
    /// Every member is const, so its value is copied into each compiled caller, and a changed value
    /// takes effect only after those callers are rebuilt.
    /// </summary>
    public class ResourcesExKeys {
        
        /// <summary>
        /// There are eleven LanguageKind entries: Auto, followed by ten languages in alphabetical
        /// order, each value repeating its name.
        /// </summary>
        public const string LanguageKind_Auto = "LanguageKind_Auto";
        
        public const string LanguageKind_English = "LanguageKind_English";
        
        public const string LanguageKind_French = "LanguageKind_French";
        
        public const string LanguageKind_German = "LanguageKind_German";
        
        public const string LanguageKind_Japanese = "LanguageKind_Japanese";
        
        public const string LanguageKind_Korean = "LanguageKind_Korean";
        
        public const string LanguageKind_Portuguese = "LanguageKind_Portuguese";
        
        public const string LanguageKind_Russian = "LanguageKind_Russian";
        
        public const string LanguageKind_SimplifiedChinese = "LanguageKind_SimplifiedChinese";
        
        public const string LanguageKind_Spanish = "LanguageKind_Spanish";
        
        public const string LanguageKind_TraditionalChinese = "LanguageKind_TraditionalChinese";
        
        /// <summary>
        /// Thirteen ribbon entries end in _Image, and their prefixes match _Label entries in
        /// ResourcesKeys, which also lists some labels that have no image here.
        /// </summary>
        public const string RibbonButtonSettings_Image = "RibbonButtonSettings_Image";
        
        public const string RibbonGroupAbout_Image = "RibbonGroupAbout_Image";
        
        public const string RibbonGroupAccount_Image = "RibbonGroupAccount_Image";
        
        public const string RibbonGroupAI_Image = "RibbonGroupAI_Image";
        
        public const string RibbonGroupAnimations_Image = "RibbonGroupAnimations_Image";
        
        public const string RibbonGroupDesign_Image = "RibbonGroupDesign_Image";
        
        public const string RibbonGroupLearning_Image = "RibbonGroupLearning_Image";
        
        public const string RibbonGroupResources_Image = "RibbonGroupResources_Image";
        
        public const string RibbonGroupTools_Image = "RibbonGroupTools_Image";
        
        public const string RibbonMenuAnimationExtension_Image = "RibbonMenuAnimationExtension_Image";
        
        public const string RibbonMenuDesignLayout_Image = "RibbonMenuDesignLayout_Image";
        
        public const string RibbonMenuSecurity_Image = "RibbonMenuSecurity_Image";
        
        public const string RibbonMenuStandardSpecification_Image = "RibbonMenuStandardSpecification_Image";
    }
}
