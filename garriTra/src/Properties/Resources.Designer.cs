namespace garriTra.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("garriTra.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AboutWindow_CheckForUpdates {
            get {
                return ResourceManager.GetString("AboutWindow_CheckForUpdates", resourceCulture);
            }
        }
        
        public static string AboutWindow_InstallUpdateMessage {
            get {
                return ResourceManager.GetString("AboutWindow_InstallUpdateMessage", resourceCulture);
            }
        }
        
        public static string AboutWindow_InstallUpdateTitle {
            get {
                return ResourceManager.GetString("AboutWindow_InstallUpdateTitle", resourceCulture);
            }
        }
        
        public static string AboutWindow_NewVersionFound {
            get {
                return ResourceManager.GetString("AboutWindow_NewVersionFound", resourceCulture);
            }
        }
        
        public static string AboutWindow_UpToDateAlready {
            get {
                return ResourceManager.GetString("AboutWindow_UpToDateAlready", resourceCulture);
            }
        }
        
        public static byte[] BlankPresentation {
            get {
                object obj = ResourceManager.GetObject("BlankPresentation", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static string CleanUpCache_Ask {
            get {
                return ResourceManager.GetString("CleanUpCache_Ask", resourceCulture);
            }
        }
        
        public static string CleanUpCache_Complete {
            get {
                return ResourceManager.GetString("CleanUpCache_Complete", resourceCulture);
            }
        }
        
        public static string CleanUpLoginInfo_Ask {
            get {
                return ResourceManager.GetString("CleanUpLoginInfo_Ask", resourceCulture);
            }
        }
        
        public static string CleanUpLoginInfo_Complete {
            get {
                return ResourceManager.GetString("CleanUpLoginInfo_Complete", resourceCulture);
            }
        }
        
        public static string DiagnosisSetting_ClearCache_Ask {
            get {
                return ResourceManager.GetString("DiagnosisSetting_ClearCache_Ask", resourceCulture);
            }
        }
        
        public static string DiagnosisSetting_ClearCache_Complete {
            get {
                return ResourceManager.GetString("DiagnosisSetting_ClearCache_Complete", resourceCulture);
            }
        }
        
        public static string DiagnosisSetting_ClearLogin_Ask {
            get {
                return ResourceManager.GetString("DiagnosisSetting_ClearLogin_Ask", resourceCulture);
            }
        }
        
        public static string DiagnosisSetting_ClearLogin_Complete {
            get {
                return ResourceManager.GetString("DiagnosisSetting_ClearLogin_Complete", resourceCulture);
            }
        }
        
        public static string DiagnosisSetting_ClearLogs_Ask {
            get {
                return ResourceManager.GetString("DiagnosisSetting_ClearLogs_Ask", resourceCulture);
            }
        }
        
        public static string DiagnosisSetting_ClearLogs_Completed {
            get {
                return ResourceManager.GetString("DiagnosisSetting_ClearLogs_Completed", resourceCulture);
            }
        }
        
        public static string GeneralSetting_InterfaceLanguage {
            get {
                return ResourceManager.GetString("GeneralSetting_InterfaceLanguage", resourceCulture);
            }
        }
        
        public static string GeneralSetting_Theme {
            get {
                return ResourceManager.GetString("GeneralSetting_Theme", resourceCulture);
            }
        }
        
        public static string LogsSettings_ClearLogs {
            get {
                return ResourceManager.GetString("LogsSettings_ClearLogs", resourceCulture);
            }
        }
        
        public static string LogsSettings_ClearLogs_Ask {
            get {
                return ResourceManager.GetString("LogsSettings_ClearLogs_Ask", resourceCulture);
            }
        }
        
        public static string LogsSettings_ClearLogs_Completed {
            get {
                return ResourceManager.GetString("LogsSettings_ClearLogs_Completed", resourceCulture);
            }
        }
        
        public static string LogsSettings_CopyLogs {
            get {
                return ResourceManager.GetString("LogsSettings_CopyLogs", resourceCulture);
            }
        }
        
        public static string LogsSettings_LevelHeader {
            get {
                return ResourceManager.GetString("LogsSettings_LevelHeader", resourceCulture);
            }
        }
        
        public static string LogsSettings_MessageHeader {
            get {
                return ResourceManager.GetString("LogsSettings_MessageHeader", resourceCulture);
            }
        }
        
        public static string LogsSettings_RefreshLogs {
            get {
                return ResourceManager.GetString("LogsSettings_RefreshLogs", resourceCulture);
            }
        }
        
        public static string LogsSettings_ShowLogsFolder {
            get {
                return ResourceManager.GetString("LogsSettings_ShowLogsFolder", resourceCulture);
            }
        }
        
        public static string LogsSettings_TimeHeader {
            get {
                return ResourceManager.GetString("LogsSettings_TimeHeader", resourceCulture);
            }
        }
        
        public static byte[] lorneRixShapesHelper {
            get {
                object obj = ResourceManager.GetObject("lorneRixShapesHelper", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static string PresentationFileFilter {
            get {
                return ResourceManager.GetString("PresentationFileFilter", resourceCulture);
            }
        }
        
        public static string ProxySetting_InvalidMessage {
            get {
                return ResourceManager.GetString("ProxySetting_InvalidMessage", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap RibbonButtonAbout_Image {
            get {
                object obj = ResourceManager.GetObject("RibbonButtonAbout_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string RibbonButtonExpiredString {
            get {
                return ResourceManager.GetString("RibbonButtonExpiredString", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap RibbonButtonHintShadow_Image {
            get {
                object obj = ResourceManager.GetObject("RibbonButtonHintShadow_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string RibbonButtonRenew_Label {
            get {
                return ResourceManager.GetString("RibbonButtonRenew_Label", resourceCulture);
            }
        }
        
        public static string RibbonButtonSettings_Label {
            get {
                return ResourceManager.GetString("RibbonButtonSettings_Label", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap RibbonButtonUpgrade_Image_Crop {
            get {
                object obj = ResourceManager.GetObject("RibbonButtonUpgrade_Image_Crop", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string RibbonButtonUpgrade_Label {
            get {
                return ResourceManager.GetString("RibbonButtonUpgrade_Label", resourceCulture);
            }
        }
        
        public static string RibbonButtonValidString {
            get {
                return ResourceManager.GetString("RibbonButtonValidString", resourceCulture);
            }
        }
        
        public static string RibbonGroupAbout_Label {
            get {
                return ResourceManager.GetString("RibbonGroupAbout_Label", resourceCulture);
            }
        }
        
        public static string RibbonGroupAccount_Label {
            get {
                return ResourceManager.GetString("RibbonGroupAccount_Label", resourceCulture);
            }
        }
        
        public static string RibbonGroupAI_Label {
            get {
                return ResourceManager.GetString("RibbonGroupAI_Label", resourceCulture);
            }
        }
        
        public static string RibbonGroupAnimations_Label {
            get {
                return ResourceManager.GetString("RibbonGroupAnimations_Label", resourceCulture);
            }
        }
        
        public static string RibbonGroupDesign_Label {
            get {
                return ResourceManager.GetString("RibbonGroupDesign_Label", resourceCulture);
            }
        }
        
        public static string RibbonGroupLearning_Label {
            get {
                return ResourceManager.GetString("RibbonGroupLearning_Label", resourceCulture);
            }
        }
        
        public static string RibbonGroupResources_Label {
            get {
                return ResourceManager.GetString("RibbonGroupResources_Label", resourceCulture);
            }
        }
        
        public static string RibbonGroupTools_Label {
            get {
                return ResourceManager.GetString("RibbonGroupTools_Label", resourceCulture);
            }
        }
        
        public static string RibbonMenuAccount_Label {
            get {
                return ResourceManager.GetString("RibbonMenuAccount_Label", resourceCulture);
            }
        }
        
        public static string RibbonMenuAnimationExtension_Label {
            get {
                return ResourceManager.GetString("RibbonMenuAnimationExtension_Label", resourceCulture);
            }
        }
        
        public static string RibbonMenuDesignLayout_Label {
            get {
                return ResourceManager.GetString("RibbonMenuDesignLayout_Label", resourceCulture);
            }
        }
        
        public static string RibbonMenuSecurity_Label {
            get {
                return ResourceManager.GetString("RibbonMenuSecurity_Label", resourceCulture);
            }
        }
        
        public static string RibbonMenuStandardSpecification_Label {
            get {
                return ResourceManager.GetString("RibbonMenuStandardSpecification_Label", resourceCulture);
            }
        }
        
        public static string RibbonTabiSlide_Label {
            get {
                return ResourceManager.GetString("RibbonTabiSlide_Label", resourceCulture);
            }
        }
        
        public static string Settings_General {
            get {
                return ResourceManager.GetString("Settings_General", resourceCulture);
            }
        }
        
        public static string Settings_Log {
            get {
                return ResourceManager.GetString("Settings_Log", resourceCulture);
            }
        }
        
        public static string Settings_Proxy {
            get {
                return ResourceManager.GetString("Settings_Proxy", resourceCulture);
            }
        }
        
        public static string Settings_Toolkit {
            get {
                return ResourceManager.GetString("Settings_Toolkit", resourceCulture);
            }
        }
        
        public static string ShareToMyFriends_Copied {
            get {
                return ResourceManager.GetString("ShareToMyFriends_Copied", resourceCulture);
            }
        }
        
        public static string ShareToMyFriends_CopyContent {
            get {
                return ResourceManager.GetString("ShareToMyFriends_CopyContent", resourceCulture);
            }
        }
        
        public static string ShareToMyFriends_CopyFailed {
            get {
                return ResourceManager.GetString("ShareToMyFriends_CopyFailed", resourceCulture);
            }
        }
        
        public static string ShareToMyFriends_Text {
            get {
                return ResourceManager.GetString("ShareToMyFriends_Text", resourceCulture);
            }
        }
        
        public static string ShareToMyFriends_Title {
            get {
                return ResourceManager.GetString("ShareToMyFriends_Title", resourceCulture);
            }
        }
        
        public static string ThemeKind_Auto {
            get {
                return ResourceManager.GetString("ThemeKind_Auto", resourceCulture);
            }
        }
        
        public static string ThemeKind_Dark {
            get {
                return ResourceManager.GetString("ThemeKind_Dark", resourceCulture);
            }
        }
        
        public static string ThemeKind_Light {
            get {
                return ResourceManager.GetString("ThemeKind_Light", resourceCulture);
            }
        }
        
        public static string Toolbox_FileNotFound {
            get {
                return ResourceManager.GetString("Toolbox_FileNotFound", resourceCulture);
            }
        }
    }
}
