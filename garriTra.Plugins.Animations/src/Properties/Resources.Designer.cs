namespace garriTra.Plugins.Animations.Properties
{
    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    // 此类是由 StronglyTypedResourceBuilder
    // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("garriTra.Plugins.Animations.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   使用此强类型资源类，为所有资源查找
        ///   返回当前线程的 CurrentUICulture 属性。
        /// </summary>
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

        /// <summary>
        ///   查找类似 请至少选中两张图片元素，采用图片替换方式！ 的本地化字符串。
        /// </summary>
        public static string ErrorNoTwoSelectedShapes
        {
            get
            {
                return ResourceManager.GetString("ErrorNoTwoSelectedShapes", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 (Bitmap) 的 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        public static System.Drawing.Bitmap RibbonButtonScaleTime_Image
        {
            get
            {
                object obj = ResourceManager.GetObject("RibbonButtonScaleTime_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   查找类似 调整时长 的本地化字符串。
        /// </summary>
        public static string RibbonButtonScaleTime_Label
        {
            get
            {
                return ResourceManager.GetString("RibbonButtonScaleTime_Label", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 (Bitmap) 的 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        public static System.Drawing.Bitmap RibbonButtonSmoothTransition_Image
        {
            get
            {
                object obj = ResourceManager.GetObject("RibbonButtonSmoothTransition_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   查找类似 平滑转场 的本地化字符串。
        /// </summary>
        public static string RibbonButtonSmoothTransition_Label
        {
            get
            {
                return ResourceManager.GetString("RibbonButtonSmoothTransition_Label", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 (Bitmap) 的 System.Drawing.Bitmap 类型的本地化资源。
        /// </summary>
        public static System.Drawing.Bitmap RibbonButtonTween_Image
        {
            get
            {
                object obj = ResourceManager.GetObject("RibbonButtonTween_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   查找类似 形状补间 的本地化字符串。
        /// </summary>
        public static string RibbonButtonTween_Label
        {
            get
            {
                return ResourceManager.GetString("RibbonButtonTween_Label", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 当前时长： 的本地化字符串。
        /// </summary>
        public static string ScaleTime_CurrentDuration
        {
            get
            {
                return ResourceManager.GetString("ScaleTime_CurrentDuration", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 预估时长： 的本地化字符串。
        /// </summary>
        public static string ScaleTime_EstimatedDuration
        {
            get
            {
                return ResourceManager.GetString("ScaleTime_EstimatedDuration", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 缩放率： 的本地化字符串。
        /// </summary>
        public static string ScaleTime_ScaleRatio
        {
            get
            {
                return ResourceManager.GetString("ScaleTime_ScaleRatio", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 3D效果 的本地化字符串。
        /// </summary>
        public static string Tween_3D
        {
            get
            {
                return ResourceManager.GetString("Tween_3D", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 下 的本地化字符串。
        /// </summary>
        public static string Tween_3DBottom
        {
            get
            {
                return ResourceManager.GetString("Tween_3DBottom", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 轮廓 的本地化字符串。
        /// </summary>
        public static string Tween_3DContour
        {
            get
            {
                return ResourceManager.GetString("Tween_3DContour", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 深度 的本地化字符串。
        /// </summary>
        public static string Tween_3DDepth
        {
            get
            {
                return ResourceManager.GetString("Tween_3DDepth", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 光源角度 的本地化字符串。
        /// </summary>
        public static string Tween_3DLightAngle
        {
            get
            {
                return ResourceManager.GetString("Tween_3DLightAngle", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 旋转 的本地化字符串。
        /// </summary>
        public static string Tween_3DRotation
        {
            get
            {
                return ResourceManager.GetString("Tween_3DRotation", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 X轴旋转 的本地化字符串。
        /// </summary>
        public static string Tween_3DRotationX
        {
            get
            {
                return ResourceManager.GetString("Tween_3DRotationX", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 Y轴旋转 的本地化字符串。
        /// </summary>
        public static string Tween_3DRotationY
        {
            get
            {
                return ResourceManager.GetString("Tween_3DRotationY", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 Z轴旋转 的本地化字符串。
        /// </summary>
        public static string Tween_3DRotationZ
        {
            get
            {
                return ResourceManager.GetString("Tween_3DRotationZ", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 上 的本地化字符串。
        /// </summary>
        public static string Tween_3DTop
        {
            get
            {
                return ResourceManager.GetString("Tween_3DTop", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 Z轴偏移 的本地化字符串。
        /// </summary>
        public static string Tween_3DZ
        {
            get
            {
                return ResourceManager.GetString("Tween_3DZ", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 顿时创建窦払平滑流畅的补间动画 的本地化字符串。
        /// </summary>
        public static string Tween_AddAnimations
        {
            get
            {
                return ResourceManager.GetString("Tween_AddAnimations", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 调整 的本地化字符串。
        /// </summary>
        public static string Tween_Adjustments
        {
            get
            {
                return ResourceManager.GetString("Tween_Adjustments", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 基础 的本地化字符串。
        /// </summary>
        public static string Tween_Base
        {
            get
            {
                return ResourceManager.GetString("Tween_Base", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 模糊 的本地化字符串。
        /// </summary>
        public static string Tween_Blur
        {
            get
            {
                return ResourceManager.GetString("Tween_Blur", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 颜色 的本地化字符串。
        /// </summary>
        public static string Tween_Color
        {
            get
            {
                return ResourceManager.GetString("Tween_Color", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 距离 的本地化字符串。
        /// </summary>
        public static string Tween_Distance
        {
            get
            {
                return ResourceManager.GetString("Tween_Distance", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 完成 的本地化字符串。
        /// </summary>
        public static string Tween_Done
        {
            get
            {
                return ResourceManager.GetString("Tween_Done", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 填充 的本地化字符串。
        /// </summary>
        public static string Tween_Fill
        {
            get
            {
                return ResourceManager.GetString("Tween_Fill", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 发光 的本地化字符串。
        /// </summary>
        public static string Tween_Glow
        {
            get
            {
                return ResourceManager.GetString("Tween_Glow", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 线 的本地化字符串。
        /// </summary>
        public static string Tween_Line
        {
            get
            {
                return ResourceManager.GetString("Tween_Line", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 线宽 的本地化字符串。
        /// </summary>
        public static string Tween_LineWeight
        {
            get
            {
                return ResourceManager.GetString("Tween_LineWeight", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 偏移 的本地化字符串。
        /// </summary>
        public static string Tween_Offset
        {
            get
            {
                return ResourceManager.GetString("Tween_Offset", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 倒影 的本地化字符串。
        /// </summary>
        public static string Tween_Reflection
        {
            get
            {
                return ResourceManager.GetString("Tween_Reflection", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 全选 的本地化字符串。
        /// </summary>
        public static string Tween_SelectAll
        {
            get
            {
                return ResourceManager.GetString("Tween_SelectAll", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 阴影 的本地化字符串。
        /// </summary>
        public static string Tween_Shadow
        {
            get
            {
                return ResourceManager.GetString("Tween_Shadow", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 形状调整 的本地化字符串。
        /// </summary>
        public static string Tween_ShapeAdjustments
        {
            get
            {
                return ResourceManager.GetString("Tween_ShapeAdjustments", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 形状高度 的本地化字符串。
        /// </summary>
        public static string Tween_ShapeHeight
        {
            get
            {
                return ResourceManager.GetString("Tween_ShapeHeight", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 形状左边 的本地化字符串。
        /// </summary>
        public static string Tween_ShapeLeft
        {
            get
            {
                return ResourceManager.GetString("Tween_ShapeLeft", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 形状旋转 的本地化字符串。
        /// </summary>
        public static string Tween_ShapeRotation
        {
            get
            {
                return ResourceManager.GetString("Tween_ShapeRotation", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 形状顶边 的本地化字符串。
        /// </summary>
        public static string Tween_ShapeTop
        {
            get
            {
                return ResourceManager.GetString("Tween_ShapeTop", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 形状宽度 的本地化字符串。
        /// </summary>
        public static string Tween_ShapeWidth
        {
            get
            {
                return ResourceManager.GetString("Tween_ShapeWidth", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 大小 的本地化字符串。
        /// </summary>
        public static string Tween_Size
        {
            get
            {
                return ResourceManager.GetString("Tween_Size", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 柔化边缘 的本地化字符串。
        /// </summary>
        public static string Tween_SoftEdge
        {
            get
            {
                return ResourceManager.GetString("Tween_SoftEdge", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 文本 的本地化字符串。
        /// </summary>
        public static string Tween_Text
        {
            get
            {
                return ResourceManager.GetString("Tween_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 文本大小 的本地化字符串。
        /// </summary>
        public static string Tween_TextSize
        {
            get
            {
                return ResourceManager.GetString("Tween_TextSize", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 透明度 的本地化字符串。
        /// </summary>
        public static string Tween_Transparency
        {
            get
            {
                return ResourceManager.GetString("Tween_Transparency", resourceCulture);
            }
        }

        /// <summary>
        ///   查找类似 补间个数 的本地化字符串。
        /// </summary>
        public static string Tween_TweensCount
        {
            get
            {
                return ResourceManager.GetString("Tween_TweensCount", resourceCulture);
            }
        }
    }
}
