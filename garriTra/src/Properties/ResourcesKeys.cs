/*
 * Declares string constants for settings pages, log viewer actions, ribbon labels, theme kinds and
 * a file-not-found entry, each valued as its own identifier. The members are plain compile-time
 * text with no shared state and no required call order, grouped by the prefix before the first
 * underscore.
 */
namespace garriTra.Properties {
    /// <summary>
    /// Being const, these values are embedded in every compiled caller, so keep each value equal to
    /// its name and rebuild callers after any change.
    /// </summary>
    public class ResourcesKeys {
        
        public const string GeneralSetting_InterfaceLanguage = "GeneralSetting_InterfaceLanguage";
        
        public const string GeneralSetting_Theme = "GeneralSetting_Theme";
        
        /// <summary>
        /// The LogsSettings entries cover the log view's column headers (Time, Level, Message) and
        /// its clear, copy, refresh and show-folder actions.
        /// </summary>
        public const string LogsSettings_ClearLogs = "LogsSettings_ClearLogs";
        
        /// <summary>
        /// The _Ask and _Completed suffixes give the clear-logs action separate entries beside the
        /// base ClearLogs entry.
        /// </summary>
        public const string LogsSettings_ClearLogs_Ask = "LogsSettings_ClearLogs_Ask";
        
        public const string LogsSettings_ClearLogs_Completed = "LogsSettings_ClearLogs_Completed";
        
        public const string LogsSettings_CopyLogs = "LogsSettings_CopyLogs";
        
        public const string LogsSettings_LevelHeader = "LogsSettings_LevelHeader";
        
        public const string LogsSettings_MessageHeader = "LogsSettings_MessageHeader";
        
        public const string LogsSettings_RefreshLogs = "LogsSettings_RefreshLogs";
        
        public const string LogsSettings_ShowLogsFolder = "LogsSettings_ShowLogsFolder";
        
        public const string LogsSettings_TimeHeader = "LogsSettings_TimeHeader";
        
        /// <summary>
        /// Ribbon _Label entries pair by prefix with the _Image entries in ResourcesExKeys, while
        /// RibbonButtonUpgrade, RibbonMenuAccount and RibbonTabiSlide have a label here but no
        /// image there.
        /// </summary>
        public const string RibbonButtonSettings_Label = "RibbonButtonSettings_Label";
        
        public const string RibbonButtonUpgrade_Label = "RibbonButtonUpgrade_Label";
        
        public const string RibbonGroupAbout_Label = "RibbonGroupAbout_Label";
        
        public const string RibbonGroupAccount_Label = "RibbonGroupAccount_Label";
        
        public const string RibbonGroupAI_Label = "RibbonGroupAI_Label";
        
        public const string RibbonGroupAnimations_Label = "RibbonGroupAnimations_Label";
        
        public const string RibbonGroupDesign_Label = "RibbonGroupDesign_Label";
        
        public const string RibbonGroupLearning_Label = "RibbonGroupLearning_Label";
        
        public const string RibbonGroupResources_Label = "RibbonGroupResources_Label";
        
        public const string RibbonGroupTools_Label = "RibbonGroupTools_Label";
        
        public const string RibbonMenuAccount_Label = "RibbonMenuAccount_Label";

        public const string RibbonMenuAnimationExtension_Label = "RibbonMenuAnimationExtension_Label";

        public const string RibbonMenuDesignLayout_Label = "RibbonMenuDesignLayout_Label";
        
        public const string RibbonMenuSecurity_Label = "RibbonMenuSecurity_Label";
        
        public const string RibbonMenuStandardSpecification_Label = "RibbonMenuStandardSpecification_Label";
        
        public const string RibbonTabiSlide_Label = "RibbonTabiSlide_Label";
        
        public const string Settings_Log = "Settings_Log";
        
        public const string Settings_Toolkit = "Settings_Toolkit";
        
        /// <summary>
        /// There are three ThemeKind entries, Auto, Dark and Light, listed alphabetically.
        /// </summary>
        public const string ThemeKind_Auto = "ThemeKind_Auto";
        
        public const string ThemeKind_Dark = "ThemeKind_Dark";
        
        public const string ThemeKind_Light = "ThemeKind_Light";
        
        public const string Toolbox_FileNotFound = "Toolbox_FileNotFound";
    }
}
