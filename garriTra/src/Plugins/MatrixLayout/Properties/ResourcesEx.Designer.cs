using System.Reflection;
using System.Resources;
using System.Diagnostics;
using System.Globalization;
using System.Drawing;
using System.ComponentModel;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;


namespace garriTra.Plugins.MatrixLayout.Properties
{
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルド し直します。
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [DebuggerNonUserCode()]
    public class ResourcesEx
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        internal ResourcesEx()
        {
        }

        /// <summary>
        ///   このクラスによって使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("garriTra.Plugins.MatrixLayout.Properties.ResourcesEx", typeof(global::garriTra.Plugins.MatrixLayout.Properties.ResourcesEx).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべてのリソース参照の
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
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
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        public static global::System.Drawing.Bitmap MatrixLayout_Tutorial_1
        {
            get
            {
                object obj = ResourceManager.GetObject(ResourcesExKeys.MatrixLayout_Tutorial_1, resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        public static global::System.Drawing.Bitmap RibbonButtonMatrixLayout_Image
        {
            get
            {
                object obj = ResourceManager.GetObject(ResourcesExKeys.RibbonButtonMatrixLayout_Image, resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }

    /// <summary>
    /// ResourcesEx のキーの定数値を保持するクラス
    /// </summary>
    public class ResourcesExKeys
    {

        public const string MatrixLayout_Tutorial_1 = "MatrixLayout_Tutorial_1";

        public const string RibbonButtonMatrixLayout_Image = "RibbonButtonMatrixLayout_Image";

        public ResourcesExKeys()
        {
        }
    }

    /// <summary>
    /// Resources のキーの定数値を保持するクラス
    /// </summary>
    public class ResourcesKeys
    {

        public const string MatrixLayout_EmptyDescription = "MatrixLayout_EmptyDescription";

        public const string MatrixLayout_EmptyTitle = "MatrixLayout_EmptyTitle";

        public const string MatrixLayout_HorizontalAngleHeader = "MatrixLayout_HorizontalAngleHeader";

        public const string MatrixLayout_HorizontalCountHeader = "MatrixLayout_HorizontalCountHeader";

        public const string MatrixLayout_HorizontalSpace_Header = "MatrixLayout_HorizontalSpace_Header";

        public const string MatrixLayout_IncludeShapeSizeInSpace = "MatrixLayout_IncludeShapeSizeInSpace";

        public const string MatrixLayout_IncludeShapeSizeInSpace_ToolTip = "MatrixLayout_IncludeShapeSizeInSpace_ToolTip";

        public const string MatrixLayout_OrientationHeader = "MatrixLayout_OrientationHeader";

        public const string MatrixLayout_SpaceUnitHeader = "MatrixLayout_SpaceUnitHeader";

        public const string MatrixLayout_ToolTip = "MatrixLayout_ToolTip";

        public const string MatrixLayout_VerticalAngleHeader = "MatrixLayout_VerticalAngleHeader";

        public const string MatrixLayout_VerticalCountHeader = "MatrixLayout_VerticalCountHeader";

        public const string MatrixLayout_VerticalSpaceHeader = "MatrixLayout_VerticalSpaceHeader";

        public const string MatrixOrientation_Horizontal = "MatrixOrientation_Horizontal";

        public const string MatrixOrientation_Vertical = "MatrixOrientation_Vertical";

        public const string RibbonButtonMatrixLayout_Label = "RibbonButtonMatrixLayout_Label";

        public const string Unit_Millimeter = "Unit_Millimeter";

        public const string Unit_Point = "Unit_Point";

        public const string Unit_ShapePercent = "Unit_ShapePercent";

        public const string Unit_SlidePercent = "Unit_SlidePercent";

        public ResourcesKeys()
        {
        }
    }
}
