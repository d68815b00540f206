namespace garriTra.Theme.Extensions.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("garriTra.Theme.Extensions.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        
        public static string AffirmativeButtonText {
            get {
                return ResourceManager.GetString("AffirmativeButtonText", resourceCulture);
            }
        }
        
        public static string AppliedSuccessfully {
            get {
                return ResourceManager.GetString("AppliedSuccessfully", resourceCulture);
            }
        }
        
        public static string Apply {
            get {
                return ResourceManager.GetString("Apply", resourceCulture);
            }
        }
        
        public static string Applying {
            get {
                return ResourceManager.GetString("Applying", resourceCulture);
            }
        }
        
        public static string Attention {
            get {
                return ResourceManager.GetString("Attention", resourceCulture);
            }
        }
        
        public static string AutoStart {
            get {
                return ResourceManager.GetString("AutoStart", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string ColorPicker {
            get {
                return ResourceManager.GetString("ColorPicker", resourceCulture);
            }
        }
        
        public static string ColorPicker_ToolTip {
            get {
                return ResourceManager.GetString("ColorPicker_ToolTip", resourceCulture);
            }
        }
        
        public static string Copy {
            get {
                return ResourceManager.GetString("Copy", resourceCulture);
            }
        }
        
        public static string CopyToClipboard {
            get {
                return ResourceManager.GetString("CopyToClipboard", resourceCulture);
            }
        }
        
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        public static string Deleting {
            get {
                return ResourceManager.GetString("Deleting", resourceCulture);
            }
        }
        
        public static string Downloading {
            get {
                return ResourceManager.GetString("Downloading", resourceCulture);
            }
        }
        
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string ErrorNotSaved {
            get {
                return ResourceManager.GetString("ErrorNotSaved", resourceCulture);
            }
        }
        
        public static string ErrorWindow_ShowDetail {
            get {
                return ResourceManager.GetString("ErrorWindow_ShowDetail", resourceCulture);
            }
        }
        
        public static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }
        
        public static string Export_OpenFolder {
            get {
                return ResourceManager.GetString("Export_OpenFolder", resourceCulture);
            }
        }
        
        public static string Exporting {
            get {
                return ResourceManager.GetString("Exporting", resourceCulture);
            }
        }
        
        public static string GetHelp {
            get {
                return ResourceManager.GetString("GetHelp", resourceCulture);
            }
        }
        
        public static string GoBack {
            get {
                return ResourceManager.GetString("GoBack", resourceCulture);
            }
        }
        
        public static string Help {
            get {
                return ResourceManager.GetString("Help", resourceCulture);
            }
        }
        
        public static string lorneRix {
            get {
                return ResourceManager.GetString("lorneRix", resourceCulture);
            }
        }
        
        public static string Load {
            get {
                return ResourceManager.GetString("Load", resourceCulture);
            }
        }
        
        public static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }
        
        public static string NegativeButtonText {
            get {
                return ResourceManager.GetString("NegativeButtonText", resourceCulture);
            }
        }
        
        public static string New {
            get {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }
        
        public static string Next {
            get {
                return ResourceManager.GetString("Next", resourceCulture);
            }
        }
        
        public static string OfficeColorSelector_MoreColorsButton {
            get {
                return ResourceManager.GetString("OfficeColorSelector_MoreColorsButton", resourceCulture);
            }
        }
        
        public static string OfficeColorType_RecentColor {
            get {
                return ResourceManager.GetString("OfficeColorType_RecentColor", resourceCulture);
            }
        }
        
        public static string OfficeColorType_StandardColor {
            get {
                return ResourceManager.GetString("OfficeColorType_StandardColor", resourceCulture);
            }
        }
        
        public static string OfficeColorType_ThemeColor {
            get {
                return ResourceManager.GetString("OfficeColorType_ThemeColor", resourceCulture);
            }
        }
        
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        public static string PleaseBePatient {
            get {
                return ResourceManager.GetString("PleaseBePatient", resourceCulture);
            }
        }
        
        public static string PowerPointNotSupport {
            get {
                return ResourceManager.GetString("PowerPointNotSupport", resourceCulture);
            }
        }
        
        public static string PowerPointNotSupport2013 {
            get {
                return ResourceManager.GetString("PowerPointNotSupport2013", resourceCulture);
            }
        }
        
        public static string PowerPointNotSupport2016 {
            get {
                return ResourceManager.GetString("PowerPointNotSupport2016", resourceCulture);
            }
        }
        
        public static string Preview {
            get {
                return ResourceManager.GetString("Preview", resourceCulture);
            }
        }
        
        public static string Refresh {
            get {
                return ResourceManager.GetString("Refresh", resourceCulture);
            }
        }
        
        public static string Reset {
            get {
                return ResourceManager.GetString("Reset", resourceCulture);
            }
        }
        
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        public static string SaveAs {
            get {
                return ResourceManager.GetString("SaveAs", resourceCulture);
            }
        }
        
        public static string SaveAsTo {
            get {
                return ResourceManager.GetString("SaveAsTo", resourceCulture);
            }
        }
        
        public static string SaveClose {
            get {
                return ResourceManager.GetString("SaveClose", resourceCulture);
            }
        }
        
        public static string SavedSuccessfully {
            get {
                return ResourceManager.GetString("SavedSuccessfully", resourceCulture);
            }
        }
        
        public static string Saving {
            get {
                return ResourceManager.GetString("Saving", resourceCulture);
            }
        }
        
        public static string SelectAll {
            get {
                return ResourceManager.GetString("SelectAll", resourceCulture);
            }
        }
        
        public static string Setting {
            get {
                return ResourceManager.GetString("Setting", resourceCulture);
            }
        }
        
        public static string SlideRangeError {
            get {
                return ResourceManager.GetString("SlideRangeError", resourceCulture);
            }
        }
        
        public static string SlideRangeMode_AllSlides {
            get {
                return ResourceManager.GetString("SlideRangeMode_AllSlides", resourceCulture);
            }
        }
        
        public static string SlideRangeMode_SelectedSlides {
            get {
                return ResourceManager.GetString("SlideRangeMode_SelectedSlides", resourceCulture);
            }
        }
        
        public static string SlideRangeMode_SlidesArray {
            get {
                return ResourceManager.GetString("SlideRangeMode_SlidesArray", resourceCulture);
            }
        }
        
        public static string SlideRangeSelector_Header {
            get {
                return ResourceManager.GetString("SlideRangeSelector_Header", resourceCulture);
            }
        }
        
        public static string SlideRangeSelector_IncludingHiddenSlides {
            get {
                return ResourceManager.GetString("SlideRangeSelector_IncludingHiddenSlides", resourceCulture);
            }
        }
        
        public static string SlideRangeSelector_SlideRangeArrayStringWatermark {
            get {
                return ResourceManager.GetString("SlideRangeSelector_SlideRangeArrayStringWatermark", resourceCulture);
            }
        }
        
        public static string SlideRangeSelectorNotMatch {
            get {
                return ResourceManager.GetString("SlideRangeSelectorNotMatch", resourceCulture);
            }
        }
        
        public static string Submit {
            get {
                return ResourceManager.GetString("Submit", resourceCulture);
            }
        }
        
        public static string TopMost {
            get {
                return ResourceManager.GetString("TopMost", resourceCulture);
            }
        }
        
        public static string Undo {
            get {
                return ResourceManager.GetString("Undo", resourceCulture);
            }
        }
        
        public static string UndoedSuccessfully {
            get {
                return ResourceManager.GetString("UndoedSuccessfully", resourceCulture);
            }
        }
        
        public static string Unit {
            get {
                return ResourceManager.GetString("Unit", resourceCulture);
            }
        }
        
        public static string Waiting {
            get {
                return ResourceManager.GetString("Waiting", resourceCulture);
            }
        }
        
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
    }
}
