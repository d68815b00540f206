/*
 * Fifteen property groups, from Base, Fill and Line through effects and five 3-D groups, valued 0
 * to 14.
 */
namespace garriTra.Plugins.Tween.Models
{
    public enum GroupType
    {
        Base,
        Fill,
        Line,
        Text,
        Adjustments,
        Vector,

        Shadow,
        Reflection,
        Glow,

        SoftEdge,

        ThreeDBevel,
        ThreeDExtrusion,
        ThreeDContour,

        ThreeDRotation,
        ThreeDView
    }
}
