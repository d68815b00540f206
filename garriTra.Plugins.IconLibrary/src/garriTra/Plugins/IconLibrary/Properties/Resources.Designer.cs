using garriTra.Models.Content;
namespace garriTra.Plugins.IconLibrary.Properties {
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;
    using System.Reflection;
    using System.CodeDom.Compiler;
    
    
    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    // 此类是由 StronglyTypedResourceBuilder
    // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("garriTra.Plugins.IconLibrary.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   使用此强类型资源类，为所有资源查找
        ///   重写当前线程的 CurrentUICulture 属性。
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string IconLibrary {
            get {
                return ResourceManager.GetString("IconLibrary", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap RibbonButtonIconLibrary_Image {
            get {
                object obj = ResourceManager.GetObject("RibbonButtonIconLibrary_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string RibbonButtonIconLibrary_Label {
            get {
                return ResourceManager.GetString("RibbonButtonIconLibrary_Label", resourceCulture);
            }
        }
        
        public static string RibbonButtonUploadIcons_Label {
            get {
                return ResourceManager.GetString("RibbonButtonUploadIcons_Label", resourceCulture);
            }
        }
        
        public static string UploadIcons_ErrorShapesSelected {
            get {
                return ResourceManager.GetString("UploadIcons_ErrorShapesSelected", resourceCulture);
            }
        }
        
        public static string UploadIcons_LoadFromSelectedShapes {
            get {
                return ResourceManager.GetString("UploadIcons_LoadFromSelectedShapes", resourceCulture);
            }
        }
        
        public static string UploadIcons_OnlySupportFreeform {
            get {
                return ResourceManager.GetString("UploadIcons_OnlySupportFreeform", resourceCulture);
            }
        }
    }
}
