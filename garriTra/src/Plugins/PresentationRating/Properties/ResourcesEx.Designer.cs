//自动生成的资源文件导出类，代码禁止修改


namespace garriTra.Plugins.PresentationRating.Properties
{
    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    // 此类由 StronglyTypedResourceBuilder
    // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class ResourcesEx {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        internal ResourcesEx() {
        }
        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("garriTra.Plugins.PresentationRating.Properties.ResourcesEx", Hinge.Invoke(TypeResolver.Invoke(typeof(ResourcesEx).TypeHandle, TypeResolver.Token), Hinge.Left));
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        /// <summary>
        ///   使用此强类型资源类，为所有资源查找
        ///   重写当前线程的 CurrentUICulture 属性。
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
        public static string PresentationRating_Color_Icon {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Secondary), StringLookup.Invoke(-1119035225 << 2 ^ -181300448, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_Font_Icon {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Secondary), StringLookup.Invoke(unchecked(1436847059 - 1051322643) ^ 385397562, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_Guide_Icon {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Secondary), StringLookup.Invoke(-142248363 ^ -142121885, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_Image_Icon {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Secondary), StringLookup.Invoke(1990357699 ^ 468765503 ^ 1834003336, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_Layout_Icon {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Secondary), StringLookup.Invoke(729324923 ^ 729452489, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_Theme_Icon {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Secondary), StringLookup.Invoke(unchecked(-1047002783 + -1436011294) ^ 1812079793, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        public static System.Drawing.Bitmap RibbonButtonPresentationRating_Image {
            get {
                object obj = ((System.Drawing.Bitmap)(StaticHolder034.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Secondary), StringLookup.Invoke(584420729 ^ 1107739181 ^ 1624333412, StringLookup.Token), resourceCulture, StaticHolder034.Instance01)));
                return (System.Drawing.Bitmap)obj;
            }
        }
    }
}
