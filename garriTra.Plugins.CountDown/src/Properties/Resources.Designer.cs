using System.Drawing;

namespace garriTra.Plugins.CountDown.Properties {

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("garriTra.Plugins.CountDown.Properties.Resources", typeof(Resources).Assembly);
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

        public static string CountDown_ExtraShowTime {
            get {
                return ResourceManager.GetString("CountDown_ExtraShowTime", resourceCulture);
            }
        }
        
        public static string CountDown_IsCountDown {
            get {
                return ResourceManager.GetString("CountDown_IsCountDown", resourceCulture);
            }
        }
        
        public static string CountDown_NotExtra {
            get {
                return ResourceManager.GetString("CountDown_NotExtra", resourceCulture);
            }
        }

   
        public static string CountDown_SummaryTitle {
            get {
                return ResourceManager.GetString("CountDown_SummaryTitle", resourceCulture);
            }
        }
        
        public static string CountDown_TotalShowTime {
            get {
                return ResourceManager.GetString("CountDown_TotalShowTime", resourceCulture);
            }
        }
        
        public static string CountDownSettings_ExitOverTime {
            get {
                return ResourceManager.GetString("CountDownSettings_ExitOverTime", resourceCulture);
            }
        }
        
        public static string CountDownSettings_IsHide {
            get {
                return ResourceManager.GetString("CountDownSettings_IsHide", resourceCulture);
            }
        }

        public static string CountDownSettings_IsSummaryPopup {
            get {
                return ResourceManager.GetString("CountDownSettings_IsSummaryPopup", resourceCulture);
            }
        }
        
        public static string CountDownSettings_ReminderTime {
            get {
                return ResourceManager.GetString("CountDownSettings_ReminderTime", resourceCulture);
            }
        }
        
        public static string CountDownSettings_Settings {
            get {
                return ResourceManager.GetString("CountDownSettings_Settings", resourceCulture);
            }
        }
        
        public static string CountDownSettings_Start {
            get {
                return ResourceManager.GetString("CountDownSettings_Start", resourceCulture);
            }
        }
        
        public static string CountDownSettings_TotalTime {
            get {
                return ResourceManager.GetString("CountDownSettings_TotalTime", resourceCulture);
            }
        }
        
        public static string CountDownSettings_Warn {
            get {
                return ResourceManager.GetString("CountDownSettings_Warn", resourceCulture);
            }
        }
        
        public static Bitmap RibbonButtonCountDown_Image {
            get {
                object obj = ResourceManager.GetObject("RibbonButtonCountDown_Image", resourceCulture);
                return ((Bitmap)(obj));
            }
        }
        
        public static string RibbonButtonCountDown_Label {
            get {
                return ResourceManager.GetString("RibbonButtonCountDown_Label", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap RibbonButtonCountDownSettings_Image {
            get {
                object obj = ResourceManager.GetObject("RibbonButtonCountDownSettings_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string RibbonButtonCountDownSettings_Label {
            get {
                return ResourceManager.GetString("RibbonButtonCountDownSettings_Label", resourceCulture);
            }
        }

        public static string TimeUnit_Minute {
            get {
                return ResourceManager.GetString("TimeUnit_Minute", resourceCulture);
            }
        }
        
        public static string TimeUnit_Second {
            get {
                return ResourceManager.GetString("TimeUnit_Second", resourceCulture);
            }
        }
    }
}
