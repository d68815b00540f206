namespace garriTra.Plugins.ExportImages.Properties {
    using System;
    
    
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("garriTra.Plugins.ExportImages.Properties.Resources", typeof(Resources).Assembly);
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
        
        /// <summary>
        ///   Looks up a localized string similar to 正在导出 ....
        /// </summary>
        public static string ExportImages_ExportingImages {
            get {
                return ResourceManager.GetString("ExportImages_ExportingImages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 可移植网络图形(*.png)|*.png|JPEG(*.jpg)|*.jpg|位图(*.bmp)|*.bmp|7771.
        /// </summary>
        public static string ExportImages_Filter {
            get {
                return ResourceManager.GetString("ExportImages_Filter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 图片宽度.
        /// </summary>
        public static string ExportImages_ImageWidthHeader {
            get {
                return ResourceManager.GetString("ExportImages_ImageWidthHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 导出路径.
        /// </summary>
        public static string ExportImages_SaveToPath {
            get {
                return ResourceManager.GetString("ExportImages_SaveToPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to System.Byte[].
        /// </summary>
        public static System.Drawing.Bitmap RibbonButtonExportImages_Image {
            get {
                object obj = ResourceManager.GetObject("RibbonButtonExportImages_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 导出图片.
        /// </summary>
        public static string RibbonButtonExportImages_Label {
            get {
                return ResourceManager.GetString("RibbonButtonExportImages_Label", resourceCulture);
            }
        }
    }
}
