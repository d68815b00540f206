namespace garriTra.Plugins.AddRemoveWatermark.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // 此类是由 StronglyTypedResourceBuilder
    // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("garriTra.Plugins.AddRemoveWatermark.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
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
        
        public static string AddRemoveWatermark_UseSelectedShape {
            get {
                return ResourceManager.GetString("AddRemoveWatermark_UseSelectedShape", resourceCulture);
            }
        }
        
        public static string AddRemoveWatermark_WatermarkDeleteInfo {
            get {
                return ResourceManager.GetString("AddRemoveWatermark_WatermarkDeleteInfo", resourceCulture);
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
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap RibbonButtonAddRemoveWatermark_Image {
            get {
                object obj = ResourceManager.GetObject("RibbonButtonAddRemoveWatermark_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string RibbonButtonAddRemoveWatermark_Label {
            get {
                return ResourceManager.GetString("RibbonButtonAddRemoveWatermark_Label", resourceCulture);
            }
        }
    }
}
