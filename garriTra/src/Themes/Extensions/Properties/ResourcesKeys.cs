/*
 * Holds string constants whose values are the exact text of their own field names, letting callers
 * refer to keys through compile-checked identifiers instead of literals. The class has no state or
 * methods and is only a table of const strings. Because they are const, their values are copied
 * into each referencing assembly at compile time, so changing a value needs those assemblies
 * rebuilt.
 */
using garriTra.Themes.Extensions.Properties;
using MoreLinq;

namespace garriTra.Themes.Extensions.Properties
{
    /// <summary>
    /// Declared as a plain public class rather than static, yet it holds only constants, so
    /// creating an instance adds nothing; members are reached as ResourcesKeys.Name.
    /// </summary>
    public class ResourcesKeys
    {
        /// <summary>
        /// Each value must stay identical to its field name, including case: ResourcesKeys.OK
        /// yields "OK", and C# string equality is ordinal by default, so "Ok" would be a different
        /// key.
        /// </summary>
        public const string AffirmativeButtonText = "AffirmativeButtonText";
        public const string AppliedSuccessfully = "AppliedSuccessfully";
        public const string Apply = "Apply";
        public const string Applying = "Applying";
        public const string Attention = "Attention";
        public const string AutoStart = "AutoStart";
        public const string Cancel = "Cancel";
        public const string Collapse = "Collapse";
        public const string ColorPicker = "ColorPicker";
        /// <summary>
        /// The underscore is kept verbatim in the value, so this is the single string
        /// "ColorPicker_ToolTip" and does not combine the ColorPicker key with anything.
        /// </summary>
        public const string ColorPicker_ToolTip = "ColorPicker_ToolTip";
        public const string Copy = "Copy";
        public const string CopyToClipboard = "CopyToClipboard";
        public const string Delete = "Delete";
        public const string Deleting = "Deleting";
        public const string Done = "Done";
        public const string Downloading = "Downloading";
        public const string Edit = "Edit";
        public const string Error = "Error";
        public const string ErrorNotSaved = "ErrorNotSaved";
        public const string ErrorWindow_Feedback = "ErrorWindow_Feedback";
        public const string ErrorWindow_ShowDetail = "ErrorWindow_ShowDetail";
        public const string Expand = "Expand";
        public const string Export = "Export";
        /// <summary>
        /// Export, Exporting and Export_OpenFolder are three independent keys; sharing a prefix
        /// creates no link between them, so each needs its own entry wherever keys are resolved.
        /// </summary>
        public const string Exporting = "Exporting";
        public const string Export_OpenFolder = "Export_OpenFolder";
        public const string GetHelp = "GetHelp";
        public const string GoBack = "GoBack";
        public const string GotIt = "GotIt";
        public const string Help = "Help";
        /// <summary>
        /// The value keeps the lowercase first letter exactly as written in the name.
        /// </summary>
        public const string lorneRix = "lorneRix";
        public const string Load = "Load";
        public const string Loading = "Loading";
        public const string NegativeButtonText = "NegativeButtonText";
        public const string New = "New";
        public const string NextItem = "NextItem";
        public const string NextPage = "NextPage";
        public const string NextStep = "NextStep";
        public const string OfficeColorSelector_MoreColorsButton = "OfficeColorSelector_MoreColorsButton";
        public const string OfficeColorType_RecentColor = "OfficeColorType_RecentColor";
        public const string OfficeColorType_StandardColor = "OfficeColorType_StandardColor";
        public const string OfficeColorType_ThemeColor = "OfficeColorType_ThemeColor";
        public const string OK = "OK";
        public const string PleaseBePatient = "PleaseBePatient";
        /// <summary>
        /// PowerPointNotSupport, PowerPointNotSupport2013 and PowerPointNotSupport2016 differ only
        /// by the trailing digits, which are part of both name and value.
        /// </summary>
        public const string PowerPointNotSupport = "PowerPointNotSupport";
        public const string PowerPointNotSupport2013 = "PowerPointNotSupport2013";
        public const string PowerPointNotSupport2016 = "PowerPointNotSupport2016";
        public const string Preview = "Preview";
        public const string PreviousItem = "PreviousItem";
        public const string PreviousPage = "PreviousPage";
        public const string PreviousStep = "PreviousStep";
        public const string Refresh = "Refresh";
        public const string Reset = "Reset";
        public const string Save = "Save";
        public const string SaveAs = "SaveAs";
        public const string SaveAsTo = "SaveAsTo";
        public const string SaveClose = "SaveClose";
        public const string SavedSuccessfully = "SavedSuccessfully";
        public const string Saving = "Saving";
        public const string SelectAll = "SelectAll";
        public const string Settings = "Settings";
        public const string Settings_General = "Settings_General";
        public const string Settings_Network = "Settings_Network";
        /// <summary>
        /// Keys from here through SlideRangeSelector_SlideRangeArrayStringWatermark share the
        /// SlideRange prefix; the prefix is only part of each string and implies no grouping in
        /// code.
        /// </summary>
        public const string SlideRangeError = "SlideRangeError";
        public const string SlideRangeMode_AllSlides = "SlideRangeMode_AllSlides";
        public const string SlideRangeMode_SelectedSlides = "SlideRangeMode_SelectedSlides";
        public const string SlideRangeMode_SlidesArray = "SlideRangeMode_SlidesArray";
        public const string SlideRangeSelectorNotMatch = "SlideRangeSelectorNotMatch";
        public const string SlideRangeSelector_Header = "SlideRangeSelector_Header";
        public const string SlideRangeSelector_IncludingHiddenSlides = "SlideRangeSelector_IncludingHiddenSlides";
        public const string SlideRangeSelector_SlideRangeArrayStringWatermark = "SlideRangeSelector_SlideRangeArrayStringWatermark";
        public const string Submit = "Submit";
        public const string TopMost = "TopMost";
        public const string Tutorial_More = "Tutorial_More";
        public const string Tutorial_Start = "Tutorial_Start";
        public const string Tutorial_Tip = "Tutorial_Tip";
        public const string Undo = "Undo";
        public const string UndoedSuccessfully = "UndoedSuccessfully";
        public const string Unit = "Unit";
        public const string ViewSlideError = "ViewSlideError";
        public const string Waiting = "Waiting";
        public const string Warning = "Warning";
    }

}
