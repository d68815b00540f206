namespace garriTra.Plugins.AddRemoveWatermark.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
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
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("garriTra.Plugins.AddRemoveWatermark.Properties.Resources", typeof(Resources).Assembly);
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
        
        public static string AddRemoveWatermarkKind_AddWatermark {
            get {
                return ResourceManager.GetString("AddRemoveWatermarkKind_AddWatermark", resourceCulture);
            }
        }
        
        public static string AddRemoveWatermarkKind_RemoveWatermark {
            get {
                return ResourceManager.GetString("AddRemoveWatermarkKind_RemoveWatermark", resourceCulture);
            }
        }
        
        public static string AddRemoveWatermark_AddWatermarkEmptyDescription {
            get {
                return ResourceManager.GetString("AddRemoveWatermark_AddWatermarkEmptyDescription", resourceCulture);
            }
        }
        
        public static string AddRemoveWatermark_AddWatermarkEmptyTitle {
            get {
                return ResourceManager.GetString("AddRemoveWatermark_AddWatermarkEmptyTitle", resourceCulture);
            }
        }
        
        public static string AddRemoveWatermark_ReadFromSelection {
            get {
                return ResourceManager.GetString("AddRemoveWatermark_ReadFromSelection", resourceCulture);
            }
        }
        
        public static string AddRemoveWatermark_ReDetectWatermark {
            get {
                return ResourceManager.GetString("AddRemoveWatermark_ReDetectWatermark", resourceCulture);
            }
        }
        
        public static string AddRemoveWatermark_RemoveWatermarkEmptyDescription {
            get {
                return ResourceManager.GetString("AddRemoveWatermark_RemoveWatermarkEmptyDescription", resourceCulture);
            }
        }
        
        public static string AddRemoveWatermark_RemoveWatermarkEmptyTitle {
            get {
                return ResourceManager.GetString("AddRemoveWatermark_RemoveWatermarkEmptyTitle", resourceCulture);
            }
        }
        
        public static string AddRemoveWatermark_ReReadFromSelection {
            get {
                return ResourceManager.GetString("AddRemoveWatermark_ReReadFromSelection", resourceCulture);
            }
        }
        
        public static string AddRemoveWatermark_SelectShapeFirst {
            get {
                return ResourceManager.GetString("AddRemoveWatermark_SelectShapeFirst", resourceCulture);
            }
        }
        
        public static string AddRemoveWatermark_ShapeIsNotSupported {
            get {
                return ResourceManager.GetString("AddRemoveWatermark_ShapeIsNotSupported", resourceCulture);
            }
        }
        
        public static string AddRemoveWatermark_WatermarkDeleteInfo {
            get {
                return ResourceManager.GetString("AddRemoveWatermark_WatermarkDeleteInfo", resourceCulture);
            }
        }
        
        public static string RibbonButtonAddRemoveWatermark_Label {
            get {
                return ResourceManager.GetString("RibbonButtonAddRemoveWatermark_Label", resourceCulture);
            }
        }
    }
}
