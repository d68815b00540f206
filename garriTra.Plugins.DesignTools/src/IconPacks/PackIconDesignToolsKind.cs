/*
 * Lists the design tools pack's icon kinds as a plain enum with no attributes or explicit values.
 * Each member's integer is therefore its zero-based position in the list, from AlignLeft at 0 to
 * MarginBottom at 57.
 */
namespace garriTra.Plugins.DesignTools.IconPacks
{
    public enum PackIconDesignToolsKind
    {
        AlignLeft,

        AlignCenter,

        AlignRight,

        AlignTop,

        AlignMiddle,

        AlignBottom,

        DistributeHorizontal,

        DistributeVertical,

        AlignToSlide,

        AlignToObjects,

        ResizeSameWidth,

        ResizeSameHeight,

        ResizeSameSize,

        ResizeSameLeft,

        ResizeSameRight,

        /// <summary>
        /// ExchangePosition has value 15 and sits between the resize members, so moving it would
        /// renumber every member after it.
        /// </summary>
        ExchangePosition,

        ResizeSameTop,

        ResizeSameBottom,

        AlignLeftAlt,

        AlignCenterAlt,

        AlignRightAlt,

        AlignTopAlt,

        AlignMiddleAlt,
        AlignBottomAlt,
        ExpandSameWidth,

        ExpandSameHeight,

        ExpandSameSize,
        Group,
        Ungroup,
        Magic,
        ArrangeBringToFront,
        ArrangeBringForward,
        SelectionPane,
        ArrangeSendToBack,
        ArrangeSendBackward,
        VectorUnion,
        VectorCombine,
        VectorIntersection,
        VectorDifferenceBa,
        VectorSelection,
        ReleaseCompoundPath,
        TextToVector,
        VectorCurve,
        Copy,
        Paste,
        DockLeft,
        DockRight,
        DockTop,
        DockBottom,
        RotateLeft,
        RotateRight,
        FlipHorizontal,
        FlipVertical,
        Cog,

        MarginLeft,

        MarginRight,

        MarginTop,

        /// <summary>
        /// MarginBottom is the last of the 58 members, so its value is 57.
        /// </summary>
        MarginBottom
    }
}
