#pragma warning disable 1591

namespace garriTra.Plugins.CircularLayout.Properties {
    
    
    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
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
        
        internal Resources() {
        }
        
        /// <summary>
        ///   返回此类使用的高速缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("garriTra.Plugins.CircularLayout.Properties.Resources", typeof(Resources).Assembly);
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
        
        /// <summary>
        ///   查找类似 顺时针 的本地化字符串。
        /// </summary>
        public static string CircularDirection_Clockwise {
            get {
                return ResourceManager.GetString("CircularDirection_Clockwise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 逆时针 的本地化字符串。
        /// </summary>
        public static string CircularDirection_CounterClockwise {
            get {
                return ResourceManager.GetString("CircularDirection_CounterClockwise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 添加动画自动旋转 的本地化字符串。
        /// </summary>
        public static string CircularLayout_AddAutoRotation {
            get {
                return ResourceManager.GetString("CircularLayout_AddAutoRotation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 允许形状重叠 的本地化字符串。
        /// </summary>
        public static string CircularLayout_AllowOverlap {
            get {
                return ResourceManager.GetString("CircularLayout_AllowOverlap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 自动调整分布形状大小 的本地化字符串。
        /// </summary>
        public static string CircularLayout_AutoSize {
            get {
                return ResourceManager.GetString("CircularLayout_AutoSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 总数 的本地化字符串。
        /// </summary>
        public static string CircularLayout_CountHeader {
            get {
                return ResourceManager.GetString("CircularLayout_CountHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 旋转方向 的本地化字符串。
        /// </summary>
        public static string CircularLayout_DirectionHeader {
            get {
                return ResourceManager.GetString("CircularLayout_DirectionHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请至少在幻灯片上选择一个形状 的本地化字符串。
        /// </summary>
        public static string CircularLayout_EmptyDescription {
            get {
                return ResourceManager.GetString("CircularLayout_EmptyDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 未选择形状 的本地化字符串。
        /// </summary>
        public static string CircularLayout_EmptyTitle {
            get {
                return ResourceManager.GetString("CircularLayout_EmptyTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 定值 的本地化字符串。
        /// </summary>
        public static string CircularLayout_FixedValue {
            get {
                return ResourceManager.GetString("CircularLayout_FixedValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 半径: 的本地化字符串。
        /// </summary>
        public static string CircularLayout_RadiusHeader {
            get {
                return ResourceManager.GetString("CircularLayout_RadiusHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 半径单位: 的本地化字符串。
        /// </summary>
        public static string CircularLayout_RadiusUnitHeader {
            get {
                return ResourceManager.GetString("CircularLayout_RadiusUnitHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 形状朝向: 的本地化字符串。
        /// </summary>
        public static string CircularLayout_Rotation_Header {
            get {
                return ResourceManager.GetString("CircularLayout_Rotation_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 起始角度: 的本地化字符串。
        /// </summary>
        public static string CircularLayout_StartAngleHeader {
            get {
                return ResourceManager.GetString("CircularLayout_StartAngleHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 本页会自动抓取在幻灯片上选中的形状, 并把它们均匀并排列成圆形。
        ///运行此功能之前，请在幻灯片上选中要排列的形状, 至少2个, 且形状排列时互相不能重叠，否则不执行动作或出现意想不到的结果。 的本地化字符串。
        /// </summary>
        public static string CircularLayout_ToolTip {
            get {
                return ResourceManager.GetString("CircularLayout_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 总角度: 的本地化字符串。
        /// </summary>
        public static string CircularLayout_TotalAngleHeader {
            get {
                return ResourceManager.GetString("CircularLayout_TotalAngleHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 形状自动朝向 的本地化字符串。
        /// </summary>
        public static string CircularRotation_AutoRotate {
            get {
                return ResourceManager.GetString("CircularRotation_AutoRotate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 形状无需朝向 的本地化字符串。
        /// </summary>
        public static string CircularRotation_NoRotate {
            get {
                return ResourceManager.GetString("CircularRotation_NoRotate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 形状零角朝向 的本地化字符串。
        /// </summary>
        public static string CircularRotation_ZeroDegree {
            get {
                return ResourceManager.GetString("CircularRotation_ZeroDegree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        public static global::System.Drawing.Bitmap RibbonButtonCircularLayout_Image {
            get {
                object obj = ResourceManager.GetObject("RibbonButtonCircularLayout_Image", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查找类似 圆形排列 的本地化字符串。
        /// </summary>
        public static string RibbonButtonCircularLayout_Label {
            get {
                return ResourceManager.GetString("RibbonButtonCircularLayout_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 毫米 的本地化字符串。
        /// </summary>
        public static string Unit_Millimeter {
            get {
                return ResourceManager.GetString("Unit_Millimeter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 磅 的本地化字符串。
        /// </summary>
        public static string Unit_Point {
            get {
                return ResourceManager.GetString("Unit_Point", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 形状比例 的本地化字符串。
        /// </summary>
        public static string Unit_ShapePercent {
            get {
                return ResourceManager.GetString("Unit_ShapePercent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 页面比例 的本地化字符串。
        /// </summary>
        public static string Unit_SlidePercent {
            get {
                return ResourceManager.GetString("Unit_SlidePercent", resourceCulture);
            }
        }
    }
}
