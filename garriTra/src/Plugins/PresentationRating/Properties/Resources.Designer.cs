namespace garriTra.Plugins.PresentationRating.Properties
{
    /// <summary>
    ///   用于查找本地化字符串等的强类型资源类。
    /// </summary>
    // 此类是由 StronglyTypedResourceBuilder
    // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        internal Resources() {
        }
        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("garriTra.Plugins.PresentationRating.Properties.Resources", Hinge.Invoke(TypeResolver.Invoke(typeof(Resources).TypeHandle, TypeResolver.Token), Hinge.Left));
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        /// <summary>
        ///   覆盖当前线程的 CurrentUICulture 属性，对
        ///   使用此强类型资源类的所有资源查找执行重写。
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
        public static string PresentationRating_0_Description {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(unchecked(1149482952 - 528762668) ^ 620591662, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_1_Description {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(~1574072765 ^ -1573944140, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_2_Description {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(unchecked(1436847059 - 1051322643) ^ 385395194, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_3_Description {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(-1485014274 >> 4 ^ -92943151, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_4_Description {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(-879656246 ^ -879523576, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_5_Description {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(~702260272 ^ -702130231, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_6_Description {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(-818448517 ^ -818578639, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_Color {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(-1275047749 ^ -1274913739, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_Color_InvalidDescription {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(~1888452231 ^ -1888318022, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_Diagnosing {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(-1440899892 << 4 ^ -1579433508, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_FinalConclusion {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(~1574072765 ^ -1573944552, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_Font {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(468956884 ^ 468826998, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_Font_InvalidDescription {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(-1469417416 << 5 ^ 223152852, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_Guide {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(-1863832823 ^ 128537312 ^ -1757186107, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_Guide_InvalidDescription {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(1175562640 ^ 1175693296, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_Image {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(unchecked(1579545133 + 1075345923) ^ -1640209782, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_Image_InvalidDescription {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(unchecked(-(1587248595)) ^ -1587114813, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_InitialConclusion {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(1097037277 ^ 1096907413, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_InitialTitle {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(unchecked(-1047002783 + -1436011294) ^ 1812086473, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_Layout {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(-1389356242 << 2 ^ -1262329044, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_Layout_InvalidDescription {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(686341130 << 4 ^ -1903571094, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_Optimize {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(-341908517 ^ -342035459, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_RatingConclusion {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(-1723478133 ^ -1477151864 ^ 1051962467, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_RatingTitle {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(-1485014274 >> 4 ^ -92940539, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_RestartRating {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(~-1424452299 ^ 1424325152, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_StartRating {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(~-1424452299 ^ 1424319442, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_Theme {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(unchecked(-(-1159182946)) ^ 1159048012, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string PresentationRating_Theme_InvalidDescription {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(-1914366808 ^ -1914239542, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
        public static string RibbonButtonPresentationRating_Label {
            get {
                return ResourceLookup.Invoke(ResourceAccessor2.Invoke(ResourceAccessor2.Primary), StringLookup.Invoke(-394241894 ^ -394112938, StringLookup.Token), resourceCulture, ResourceLookup.Token);
            }
        }
    }
}
