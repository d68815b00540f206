namespace garriTra.Plugins.CountDown.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class ResourcesEx {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ResourcesEx() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (resourceMan == null) {
                    resourceMan = new global::System.Resources.ResourceManager("garriTra.Plugins.CountDown.Properties.ResourcesEx", typeof(ResourcesEx).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Returns the bitmap.
        /// </summary>
        public static System.Drawing.Bitmap CountDownSettings_Tutorial_1 {
            get {
                object obj = ResourceManager.GetObject("CountDownSettings_Tutorial_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Look up a localized resource of type System.IO.MemoryStream similar to System.IO.MemoryStream.
        /// </summary>
        public static System.IO.MemoryStream OvertimeSounds_Sound1_Audio {
            get {
                object obj = ResourceManager.GetObject("OvertimeSounds_Sound1_Audio", resourceCulture);
                return ((System.IO.MemoryStream)(obj));
            }
        }

        /// <summary>
        ///   Look up a localized resource of type System.IO.MemoryStream similar to System.IO.MemoryStream.
        /// </summary>
        public static System.IO.MemoryStream OvertimeSounds_Sound2_Audio {
            get {
                object obj = ResourceManager.GetObject("OvertimeSounds_Sound2_Audio", resourceCulture);
                return ((System.IO.MemoryStream)(obj));
            }
        }

        /// <summary>
        ///   Look up a localized resource of type System.IO.MemoryStream similar to System.IO.MemoryStream.
        /// </summary>
        public static System.IO.MemoryStream OvertimeSounds_Sound3_Audio {
            get {
                object obj = ResourceManager.GetObject("OvertimeSounds_Sound3_Audio", resourceCulture);
                return ((System.IO.MemoryStream)(obj));
            }
        }

        /// <summary>
        ///   Look up a localized resource of type System.IO.MemoryStream similar to System.IO.MemoryStream.
        /// </summary>
        public static System.IO.MemoryStream OvertimeSounds_Sound4_Audio {
            get {
                object obj = ResourceManager.GetObject("OvertimeSounds_Sound4_Audio", resourceCulture);
                return ((System.IO.MemoryStream)(obj));
            }
        }
        
        /// <summary>
        ///   Returns the bitmap.
        /// </summary>
        public static System.Drawing.Bitmap RibbonButtonCountDownSettings_Image {
            get {
                object obj = ResourceManager.GetObject("RibbonButtonCountDownSettings_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Returns the bitmap.
        /// </summary>
        public static System.Drawing.Bitmap RibbonButtonCountDown_Image {
            get {
                object obj = ResourceManager.GetObject("RibbonButtonCountDown_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Look up a localized resource of type System.IO.MemoryStream similar to System.IO.MemoryStream.
        /// </summary>
        public static System.IO.MemoryStream TotalSounds_Sound1_Audio {
            get {
                object obj = ResourceManager.GetObject("TotalSounds_Sound1_Audio", resourceCulture);
                return ((System.IO.MemoryStream)(obj));
            }
        }

        /// <summary>
        ///   Look up a localized resource of type System.IO.MemoryStream similar to System.IO.MemoryStream.
        /// </summary>
        public static System.IO.MemoryStream TotalSounds_Sound2_Audio {
            get {
                object obj = ResourceManager.GetObject("TotalSounds_Sound2_Audio", resourceCulture);
                return ((System.IO.MemoryStream)(obj));
            }
        }

        /// <summary>
        ///   Look up a localized resource of type System.IO.MemoryStream similar to System.IO.MemoryStream.
        /// </summary>
        public static System.IO.MemoryStream TotalSounds_Sound3_Audio {
            get {
                object obj = ResourceManager.GetObject("TotalSounds_Sound3_Audio", resourceCulture);
                return ((System.IO.MemoryStream)(obj));
            }
        }

        /// <summary>
        ///   Look up a localized resource of type System.IO.MemoryStream similar to System.IO.MemoryStream.
        /// </summary>
        public static System.IO.MemoryStream TotalSounds_Sound4_Audio {
            get {
                object obj = ResourceManager.GetObject("TotalSounds_Sound4_Audio", resourceCulture);
                return ((System.IO.MemoryStream)(obj));
            }
        }

        /// <summary>
        ///   Look up a localized resource of type System.IO.MemoryStream similar to System.IO.MemoryStream.
        /// </summary>
        public static System.IO.MemoryStream WarningSounds_Sound1_Audio {
            get {
                object obj = ResourceManager.GetObject("WarningSounds_Sound1_Audio", resourceCulture);
                return ((System.IO.MemoryStream)(obj));
            }
        }

        /// <summary>
        ///   Look up a localized resource of type System.IO.MemoryStream similar to System.IO.MemoryStream.
        /// </summary>
        public static System.IO.MemoryStream WarningSounds_Sound2_Audio {
            get {
                object obj = ResourceManager.GetObject("WarningSounds_Sound2_Audio", resourceCulture);
                return ((System.IO.MemoryStream)(obj));
            }
        }

        /// <summary>
        ///   Look up a localized resource of type System.IO.MemoryStream similar to System.IO.MemoryStream.
        /// </summary>
        public static System.IO.MemoryStream WarningSounds_Sound3_Audio {
            get {
                object obj = ResourceManager.GetObject("WarningSounds_Sound3_Audio", resourceCulture);
                return ((System.IO.MemoryStream)(obj));
            }
        }

        /// <summary>
        ///   Look up a localized resource of type System.IO.MemoryStream similar to System.IO.MemoryStream.
        /// </summary>
        public static System.IO.MemoryStream WarningSounds_Sound4_Audio {
            get {
                object obj = ResourceManager.GetObject("WarningSounds_Sound4_Audio", resourceCulture);
                return ((System.IO.MemoryStream)(obj));
            }
        }
    }
}
namespace garriTra.Plugins.CountDown.Properties {

    public class ResourcesExKeys
    {
        
        public const string CountDownSettings_Tutorial_1 = "CountDownSettings_Tutorial_1";
        
        public const string OvertimeSounds_Sound1_Audio = "OvertimeSounds_Sound1_Audio";
        
        public const string OvertimeSounds_Sound2_Audio = "OvertimeSounds_Sound2_Audio";
        
        public const string OvertimeSounds_Sound3_Audio = "OvertimeSounds_Sound3_Audio";
        
        public const string OvertimeSounds_Sound4_Audio = "OvertimeSounds_Sound4_Audio";
        
        public const string RibbonButtonCountDownSettings_Image = "RibbonButtonCountDownSettings_Image";
        
        public const string RibbonButtonCountDown_Image = "RibbonButtonCountDown_Image";
        
        public const string TotalSounds_Sound1_Audio = "TotalSounds_Sound1_Audio";
        
        public const string TotalSounds_Sound2_Audio = "TotalSounds_Sound2_Audio";
        
        public const string TotalSounds_Sound3_Audio = "TotalSounds_Sound3_Audio";
        
        public const string TotalSounds_Sound4_Audio = "TotalSounds_Sound4_Audio";
        
        public const string WarningSounds_Sound1_Audio = "WarningSounds_Sound1_Audio";
        
        public const string WarningSounds_Sound2_Audio = "WarningSounds_Sound2_Audio";
        
        public const string WarningSounds_Sound3_Audio = "WarningSounds_Sound3_Audio";
        
        public const string WarningSounds_Sound4_Audio = "WarningSounds_Sound4_Audio";
    }
}
namespace garriTra.Plugins.CountDown.Properties
{
    
    public class ResourcesKeys
    {
        
        public const string CountDownSettings_ExitOverTime = "CountDownSettings_ExitOverTime";
        
        public const string CountDownSettings_Frequency = "CountDownSettings_Frequency";
        
        public const string CountDownSettings_FrequencyUint = "CountDownSettings_FrequencyUint";
        
        public const string CountDownSettings_IsHide = "CountDownSettings_IsHide";
        
        public const string CountDownSettings_IsSummaryPopup = "CountDownSettings_IsSummaryPopup";
        
        public const string CountDownSettings_OvertimeSettings = "CountDownSettings_OvertimeSettings";
        
        public const string CountDownSettings_Settings = "CountDownSettings_Settings";
        
        public const string CountDownSettings_Sound = "CountDownSettings_Sound";
        
        public const string CountDownSettings_Start = "CountDownSettings_Start";
        
        public const string CountDownSettings_TotalTime = "CountDownSettings_TotalTime";
        
        public const string CountDownSettings_Warn = "CountDownSettings_Warn";
        
        public const string CountDownSettings_WarningTime = "CountDownSettings_WarningTime";
        
        public const string CountDown_ExtraShowTime = "CountDown_ExtraShowTime";
        
        public const string CountDown_IsCountDown = "CountDown_IsCountDown";
        
        public const string CountDown_NotExtra = "CountDown_NotExtra";
        
        public const string CountDown_SummaryTitle = "CountDown_SummaryTitle";
        
        public const string CountDown_TotalShowTime = "CountDown_TotalShowTime";
        
        public const string OvertimeMode_Exit = "OvertimeMode_Exit";
        
        public const string OvertimeMode_None = "OvertimeMode_None";
        
        public const string OvertimeMode_Remind = "OvertimeMode_Remind";
        
        public const string OvertimeSounds_Sound1 = "OvertimeSounds_Sound1";
        
        public const string OvertimeSounds_Sound2 = "OvertimeSounds_Sound2";
        
        public const string OvertimeSounds_Sound3 = "OvertimeSounds_Sound3";
        
        public const string OvertimeSounds_Sound4 = "OvertimeSounds_Sound4";
        
        public const string RibbonButtonCountDownSettings_Label = "RibbonButtonCountDownSettings_Label";
        
        public const string RibbonButtonCountDown_Label = "RibbonButtonCountDown_Label";
        
        public const string TimeUnit_Hour = "TimeUnit_Hour";
        
        public const string TimeUnit_Minute = "TimeUnit_Minute";
        
        public const string TimeUnit_Second = "TimeUnit_Second";
        
        public const string TotalSounds_Sound1 = "TotalSounds_Sound1";
        
        public const string TotalSounds_Sound2 = "TotalSounds_Sound2";
        
        public const string TotalSounds_Sound3 = "TotalSounds_Sound3";
        
        public const string TotalSounds_Sound4 = "TotalSounds_Sound4";
        
        public const string WarningSounds_Sound1 = "WarningSounds_Sound1";
        
        public const string WarningSounds_Sound2 = "WarningSounds_Sound2";
        
        public const string WarningSounds_Sound3 = "WarningSounds_Sound3";
        
        public const string WarningSounds_Sound4 = "WarningSounds_Sound4";
    }
}
