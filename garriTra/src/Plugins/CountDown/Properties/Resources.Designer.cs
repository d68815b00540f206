using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace garriTra.Plugins.CountDown.Properties {
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [DebuggerNonUserCode]
    public class Resources {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager {
            get {
                if (resourceMan == null) {
                    resourceMan = new ResourceManager("garriTra.Plugins.CountDown.Properties.Resources", Hinge.Invoke(TypeResolver.Resolve(typeof(Resources).TypeHandle, TypeResolver.Token), Hinge.Left));
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string CountDownSettings_ExitOverTime => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(-894656026 ^ -894464634, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string CountDownSettings_Frequency => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(unchecked(-(1537895462)) ^ -1537818758, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string CountDownSettings_FrequencyUint => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(unchecked(1579545133 + 1075345923) ^ -1640152854, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string CountDownSettings_IsHide => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(1135812594 >> 6 ^ 17686883, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string CountDownSettings_IsSummaryPopup => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(-142248363 ^ -142189819, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string CountDownSettings_OvertimeSettings => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(-1914366808 ^ -1914291908, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string CountDownSettings_Settings => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(-474342208 ^ -474402532, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string CountDownSettings_Sound => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(2021898954 ^ 2021692638, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string CountDownSettings_Start => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(-172904666 >> 1 ^ -86246955, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string CountDownSettings_TotalTime => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(729324923 ^ 729527043, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string CountDownSettings_Warn => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(~763045525 ^ -762841128, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string CountDownSettings_WarningTime => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(-1440899892 << 4 ^ -1579490782, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string CountDown_ExtraShowTime => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(-880591920 ^ -880798480, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string CountDown_IsCountDown => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(-1035713806 ^ -1364114009 ^ 1828071431, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string CountDown_NotExtra => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(895977274 << 2 ^ -711117976, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string CountDown_SummaryTitle => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(-1080770607 >> 5 ^ -33584554, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string CountDown_TotalShowTime => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(-1035713806 ^ -1364114009 ^ 1828071565, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string OvertimeMode_Exit => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(-902900636 << 3 ^ 1366659882, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string OvertimeMode_None => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(468956884 ^ 468748004, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string OvertimeMode_Remind => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(~-1258957718 ^ 1258888131, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string OvertimeSounds_Sound1 => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(-1238681368 ^ -1238890392, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string OvertimeSounds_Sound2 => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(583410154 ^ 583340356, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string OvertimeSounds_Sound3 => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(1135812594 >> 6 ^ 17693859, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string OvertimeSounds_Sound4 => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(-806867659 ^ -806675393, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string RibbonButtonCountDownSettings_Label => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(346448331 << 1 ^ 693103056, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string RibbonButtonCountDown_Label => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(1844142380 ^ 1843941396, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string TimeUnit_Hour => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(unchecked(911622060 + 690986922) ^ 1602678308, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string TimeUnit_Minute => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(unchecked(583762733 + -1959982507) ^ -1376011246, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string TimeUnit_Second => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(-2060291388 ^ -2060369034, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string TotalSounds_Sound1 => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(unchecked(-(1060774241)) ^ -1060704437, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string TotalSounds_Sound2 => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(-1062669169 ^ -1062484621, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string TotalSounds_Sound3 => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(~702260272 ^ -702060053, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string TotalSounds_Sound4 => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(unchecked(1579545133 + 1075345923) ^ -1640145284, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string WarningSounds_Sound1 => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(-1503376214 ^ -1503166754, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string WarningSounds_Sound2 => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(295758859 << 2 ^ 1182827148, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string WarningSounds_Sound3 => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(1898771308 ^ 1691493210 ^ 368960250, StringLookup.Key), resourceCulture, ResourceLookup.Mode);

        public static string WarningSounds_Sound4 => ResourceLookup.GetString(StateHolder034.Get(StateHolder034.SharedInstance066), StringLookup.Get(579723367 ^ 579785375, StringLookup.Key), resourceCulture, ResourceLookup.Mode);
    }
}
