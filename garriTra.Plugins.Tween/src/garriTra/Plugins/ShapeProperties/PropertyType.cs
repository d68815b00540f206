/*
 * Declares two plain enumerations with no behaviour of their own: one names groups of shape
 * properties and one names individual shape properties, with no mapping between them in this code.
 */
namespace garriTra.Plugins.ShapeProperties
{
    /// <summary>
    /// Members take implicit values 0 to 14 in declaration order, so Base is 0 and ThreeDView is
    /// 14; inserting or reordering members changes the number of each member after that point.
    /// </summary>
    public enum GroupType
    {
        Base,
        Fill,
        Line,
        Text,
        Adjusements,
        Vector,
        Shadow,
        Reflection,
        Glow,
        SoftEdge,
        ThreeDBevel,
        ThreeDExtrusion,
        ThreeDContour,
        ThreeDRotation,
        ThreeDView,
    }

    /// <summary>
    /// The 42 members run from BaseLeft as 0 to ThreeDFieldOfView as 41, again numbered by
    /// position.
    /// </summary>
    public enum PropertyType
    {
        BaseLeft,
        BaseTop,
        BaseHeight,
        BaseWidth,
        BaseRotation,
        AdjustmentValues,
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
        ThreeDRotationX,
        ThreeDRotationY,
        ThreeDRotationZ,
        /// <summary>
        /// The name prefixes of ThreeDZ, ThreeDLightAngle and ThreeDFieldOfView do not match any
        /// GroupType member name.
        /// </summary>
        ThreeDZ,
        ThreeDLightAngle,
        ThreeDFieldOfView,
    }
}
