/*
 * Defines a closed set of 54 design-tool icon kinds, each tagged with a lowercase hyphenated text
 * key through a Description attribute that can be read back by reflection. Each key is its member
 * name split at capital letters, lowercased and joined with hyphens; for example, ResizeSameBottom
 * becomes "resize-same-bottom". Members are listed in alphabetical order of their names.
 */
using System.ComponentModel;

using MahApps.Metro.IconPacks;

namespace garriTra.Plugins.DesignTools.IconPacks
{
    /// <summary>
    /// No member sets an explicit value, so the underlying int values run from 0 to 53 in
    /// declaration order. Putting a new member anywhere but the end shifts the numbers of every
    /// member after it, so any kind stored or passed as a number would then decode to a different
    /// icon.
    /// </summary>
    public enum PackIconDesignToolsKind
    {
        /// <summary>
        /// First member, so its implicit value is 0. Counting on from here, AlignTop is 13.
        /// </summary>
        [Description("align-bottom")]
        AlignBottom,

        [Description("align-bottom-alt")]
        AlignBottomAlt,

        [Description("align-bottom-left")]
        AlignBottomLeft,

        [Description("align-bottom-right")]
        AlignBottomRight,

        [Description("align-center")]
        AlignCenter,

        [Description("align-center-alt")]
        AlignCenterAlt,

        [Description("align-left")]
        AlignLeft,

        [Description("align-left-alt")]
        AlignLeftAlt,

        [Description("align-middle")]
        AlignMiddle,

        [Description("align-middle-alt")]
        AlignMiddleAlt,

        [Description("align-middle-center")]
        AlignMiddleCenter,

        [Description("align-right")]
        AlignRight,

        [Description("align-right-alt")]
        AlignRightAlt,

        [Description("align-top")]
        AlignTop,

        [Description("align-top-alt")]
        AlignTopAlt,

        [Description("align-top-left")]
        AlignTopLeft,

        [Description("align-top-right")]
        AlignTopRight,

        [Description("arrange-bring-forward")]
        ArrangeBringForward,

        [Description("arrange-bring-to-front")]
        ArrangeBringToFront,

        [Description("arrange-send-backward")]
        ArrangeSendBackward,

        [Description("arrange-send-to-back")]
        ArrangeSendToBack,

        [Description("distribute-horizontal")]
        DistributeHorizontal,

        [Description("distribute-vertical")]
        DistributeVertical,

        [Description("dock-bottom")]
        DockBottom,

        [Description("dock-left")]
        DockLeft,

        [Description("dock-right")]
        DockRight,

        [Description("dock-top")]
        DockTop,

        [Description("exchange-position")]
        ExchangePosition,

        [Description("expand-same-height")]
        ExpandSameHeight,

        [Description("expand-same-size")]
        ExpandSameSize,

        [Description("expand-same-width")]
        ExpandSameWidth,

        [Description("group")]
        Group,

        [Description("magic")]
        Magic,

        [Description("reflect-horizontal")]
        ReflectHorizontal,

        [Description("reflect-vertical")]
        ReflectVertical,

        [Description("release-compound-path")]
        ReleaseCompoundPath,

        [Description("resize-same-bottom")]
        ResizeSameBottom,

        [Description("resize-same-height")]
        ResizeSameHeight,

        [Description("resize-same-left")]
        ResizeSameLeft,

        [Description("resize-same-right")]
        ResizeSameRight,

        [Description("resize-same-size")]
        ResizeSameSize,

        [Description("resize-same-top")]
        ResizeSameTop,

        [Description("resize-same-width")]
        ResizeSameWidth,

        [Description("rotate-left")]
        RotateLeft,

        [Description("rotate-right")]
        RotateRight,

        [Description("selection-pane")]
        SelectionPane,

        [Description("text-to-vector")]
        TextToVector,

        [Description("ungroup")]
        Ungroup,

        [Description("vector-combine")]
        VectorCombine,

        [Description("vector-curve")]
        VectorCurve,

        [Description("vector-difference-ba")]
        VectorDifferenceBa,

        [Description("vector-intersection")]
        VectorIntersection,

        [Description("vector-selection")]
        VectorSelection,

        /// <summary>
        /// Last member, with the implicit value 53. Appending new kinds after it keeps all existing
        /// numeric values unchanged.
        /// </summary>
        [Description("vector-union")]
        VectorUnion
    }
}
