/*
 * Forty-two tweenable properties valued 0 to 41, named by group prefix: base geometry,
 * adjustments, vector nodes, fill, text, line, shadow, reflection, glow, soft edge and several 3-D
 * families.
 */
namespace garriTra.Plugins.Tween.Models
{
    /// <summary>
    /// 补间内容
    /// </summary>
    public enum PropertyType
    {
        /// <summary>
        /// Values follow declaration order from 0, so inserting a member shifts the numeric value
        /// of every later member.
        /// </summary>
        BaseLeft,
        BaseTop,
        BaseHeight,
        BaseWidth,
        BaseRotation,
        /// <summary>
        /// 调整点
        /// </summary>
        Adjustments,
        /// <summary>
        /// 顶点
        /// </summary>
        VectorNodes,
        FillColor,
        FillTransparency,
        TextSize,
        TextColor,
        LineColor,
        LineWeight,
        LineTransparency,
        ShadowColor,
        ShadowTransparency,
        ShadowSize,
        ShadowBlur,
        ShadowOffsetX,
        ShadowOffsetY,
        ReflectionTransparency,
        ReflectionSize,
        ReflectionBlur,
        ReflectionDistance,
        GlowColor,
        GlowSize,
        GlowTransparency,
        SoftEdgeRadius,

        ThreeDBevelTopInset,
        ThreeDBevelTopDepth,
        ThreeDBevelBottomInset,
        ThreeDBevelBottomDepth,

        ThreeDExtrusionColor,
        ThreeDExtrusionDepth,

        ThreeDContourColor,
        ThreeDContourWidth,

        /// <summary>
        /// One member per rotation axis, X, Y and Z.
        /// </summary>
        ThreeDRotationX,
        ThreeDRotationY,
        ThreeDRotationZ,

        ThreeDZ,
        ThreeDLightAngle,
        ThreeDFieldOfView
    }
}
