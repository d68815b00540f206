/*
 * Two enums name the categories of shape effects and the single shape properties a tween can work
 * with; ITweenGroup reports its category through Group and each ITweenItem reports its property
 * through Property. Every member carries a TypeAlias attribute whose DisplayName holds its Chinese
 * label.
 */
using System.Windows.Controls;
using garriTra.Models;

namespace garriTra.Plugins.ShapeProperties.Shared
{
    /// <summary>
    /// Members have no explicit values, so they are numbered from zero in declaration order;
    /// inserting or reordering a member shifts the value of every later one wherever these numbers
    /// are stored or compared.
    /// </summary>
    public enum GroupType
    {
        [TypeAlias(DisplayName = "尺寸位置")]
        Base,

        [TypeAlias(DisplayName = "填充")]
        Fill,

        [TypeAlias(DisplayName = "线条")]
        Line,

        [TypeAlias(DisplayName = "文本")]
        Text,

        [TypeAlias(DisplayName = "调整柄")]
        Adjustments,

        [TypeAlias(DisplayName = "顶点")]
        Vector,

        [TypeAlias(DisplayName = "阴影")]
        Shadow,

        [TypeAlias(DisplayName = "映像")]
        Reflection,

        [TypeAlias(DisplayName = "发光")]
        Glow,

        [TypeAlias(DisplayName = "柔化边缘")]
        SoftEdge,

        [TypeAlias(DisplayName = "棱台")]
        ThreeDBevel,

        [TypeAlias(DisplayName = "三维立体")]
        ThreeDExtrusion,

        [TypeAlias(DisplayName = "三维轮廓")]
        ThreeDContour,

        [TypeAlias(DisplayName = "三维旋转")]
        ThreeDRotation,

        [TypeAlias(DisplayName = "三维视图")]
        ThreeDView,
    }

    /// <summary>
    /// Most names begin with the name of a GroupType member, such as Shadow in ShadowColor or
    /// ThreeDBevel in ThreeDBevelTopInset, but nothing in the enum itself links a property to its
    /// group.
    /// </summary>
    public enum PropertyType
    {
        [TypeAlias(DisplayName = "左边距")]
        BaseLeft,

        [TypeAlias(DisplayName = "上边距")]
        BaseTop,

        [TypeAlias(DisplayName = "高度")]
        BaseHeight,

        [TypeAlias(DisplayName = "宽度")]
        BaseWidth,

        [TypeAlias(DisplayName = "旋转")]
        BaseRotation,

        /// <summary>
        /// Adjustments shares its name and label with the GroupType member, yet the two enums are
        /// separate types with separate numbering, so their values cannot be compared directly.
        /// </summary>
        [TypeAlias(DisplayName = "调整柄")]
        Adjustments,

        [TypeAlias(DisplayName = "顶点")]
        VectorNodes,

        [TypeAlias(DisplayName = "颜色")]
        FillColor,

        /// <summary>
        /// The same transparency label is used again for line, shadow, reflection and glow, so a
        /// label alone does not identify a property; it must be read together with its group.
        /// </summary>
        [TypeAlias(DisplayName = "透明度")]
        FillTransparency,

        [TypeAlias(DisplayName = "字号")]
        TextSize,

        [TypeAlias(DisplayName = "字体颜色")]
        TextColor,

        [TypeAlias(DisplayName = "线条颜色")]
        LineColor,

        [TypeAlias(DisplayName = "粗细")]
        LineWeight,

        [TypeAlias(DisplayName = "透明度")]
        LineTransparency,

        [TypeAlias(DisplayName = "颜色")]
        ShadowColor,

        [TypeAlias(DisplayName = "透明度")]
        ShadowTransparency,

        [TypeAlias(DisplayName = "大小")]
        ShadowSize,

        [TypeAlias(DisplayName = "模糊")]
        ShadowBlur,

        [TypeAlias(DisplayName = "X轴偏移")]
        ShadowOffsetX,

        [TypeAlias(DisplayName = "Y轴偏移")]
        ShadowOffsetY,

        [TypeAlias(DisplayName = "透明度")]
        ReflectionTransparency,

        [TypeAlias(DisplayName = "大小")]
        ReflectionSize,

        [TypeAlias(DisplayName = "模糊")]
        ReflectionBlur,

        [TypeAlias(DisplayName = "距离")]
        ReflectionDistance,

        [TypeAlias(DisplayName = "颜色")]
        GlowColor,

        [TypeAlias(DisplayName = "大小")]
        GlowSize,

        [TypeAlias(DisplayName = "透明度")]
        GlowTransparency,

        [TypeAlias(DisplayName = "半径")]
        SoftEdgeRadius,

        [TypeAlias(DisplayName = "顶部斜角宽")]
        ThreeDBevelTopInset,

        [TypeAlias(DisplayName = "顶部斜角高")]
        ThreeDBevelTopDepth,

        [TypeAlias(DisplayName = "底部斜角宽")]
        ThreeDBevelBottomInset,

        [TypeAlias(DisplayName = "底部斜角高")]
        ThreeDBevelBottomDepth,

        [TypeAlias(DisplayName = "颜色")]
        ThreeDExtrusionColor,

        [TypeAlias(DisplayName = "深度")]
        ThreeDExtrusionDepth,

        [TypeAlias(DisplayName = "颜色")]
        ThreeDContourColor,

        [TypeAlias(DisplayName = "粗细")]
        ThreeDContourWidth,

        /// <summary>
        /// Each of these three members covers a single rotation axis, X, Y or Z, and its label is
        /// given in degrees.
        /// </summary>
        [TypeAlias(DisplayName = "X 旋转度数")]
        ThreeDRotationX,

        [TypeAlias(DisplayName = "Y 旋转度数")]
        ThreeDRotationY,

        [TypeAlias(DisplayName = "Z 旋转度数")]
        ThreeDRotationZ,

        [TypeAlias(DisplayName = "远离视点")]
        ThreeDZ,

        [TypeAlias(DisplayName = "照明角度")]
        ThreeDLightAngle,

        [TypeAlias(DisplayName = "视野")]
        ThreeDFieldOfView,
    }
}
