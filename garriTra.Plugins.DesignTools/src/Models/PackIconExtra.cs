/*
 * Defines a WPF icon control whose icons are named by an enum and drawn from vector path strings.
 * The static constructor points the control at its own default style. The enum lists the available
 * icon kinds, and the private factory builds a lookup from each kind to its path markup. Adding an
 * icon means adding an enum member and a matching dictionary entry.
 */
using System.Collections.Generic;
using ControlzEx;

namespace garriTra.Plugins.DesignTools.Models
{
    /// <summary>
    /// Closes the generic icon base over the enum below, so each value of that enum identifies one
    /// icon of this control.
    /// </summary>
    public class PackIconExtra : PackIconBase<PackIconExtraKind>
    {
        /// <summary>
        /// Runs once, before the type is first used, which makes it the place for the per-type
        /// metadata override below.
        /// </summary>
        static PackIconExtra()
        {
            // Without this override, style lookup would keep using the base class key, and a style
            // targeting PackIconExtra itself would not be picked up as the default.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PackIconExtra),
                new System.Windows.FrameworkPropertyMetadata(typeof(PackIconExtra)));
        }

        /// <summary>
        /// Builds a new dictionary on each call, so changing one result never affects another. The
        /// collection initializer calls Add for each entry, so listing the same kind twice throws
        /// ArgumentException when the method runs. A kind left out has no key, so looking it up
        /// fails. Right now each of the 34 enum members has exactly one entry.
        /// </summary>
        private static IDictionary<PackIconExtraKind, string> CreateDataDictionary()
        {
            // Entries use WPF path markup. ExchangePosition separates its coordinates with spaces
            // while the others use commas, and the markup syntax accepts both.
            return new Dictionary<PackIconExtraKind, string>
            {
                { PackIconExtraKind.AlignBottom, "M6,2V6H9V9H3V11H9V14H11V11H14V9H11V6H13V2H6M8,4H11V7H8V4Z" },
                { PackIconExtraKind.AlignBottomAlt, "M1,18V20H23V18H1M9,16H15V4H9V16" },
                { PackIconExtraKind.AlignBottomLeft, "M11,2V6H8V9H5V14H8V11H19V9H13V2H11M13,4H18V7H13V4M3,16V22H5V18H7V16H3M17,16V18H19V16H17M23,16V18H5V16H23M13,18V22H11V18H13Z" },
                { PackIconExtraKind.AlignBottomRight, "M11,2V9H7V11H2V14H7V16H3V18H5V16H7V22H9V9H13V6H18V4H13V2H11M13,4H15V7H13V4M16,9V16H12V18H16V22H18V18H20V16H18V9H16Z" },
                { PackIconExtraKind.AlignCenter, "M18,4H6V6H9V9H2V15H9V18H18V16H21V7H18V4M16,6H4V7H16V6M6,8V16H4V8H6M19,9V15H18V9H19M8,16V9H16V16H8M6,18H4V17H6V18Z" },
                { PackIconExtraKind.AlignCenterAlt, "M10,2V7H2V11H10V16H14V11H22V7H14V2H10M12,4H12V9H12V11H12V13H12V18H12V13H12V11H12V9H12V4Z" },
                { PackIconExtraKind.AlignLeft, "M4,2V22H6V15H18V11H6V2H4M6,4H10V9H6V4M12,4H16V7H12V4M21,4V9H19V4H21M8,11H11V13H8V11Z" },
                { PackIconExtraKind.AlignLeftAlt, "M4,2V22H6V14H16V10H6V2H4M7,3V9H10V3H7M12,3V6H15V3H12M19,3V9H21V3H19Z" },
                { PackIconExtraKind.AlignMiddle, "M7,2V5H2V10H7V13H10V2H7M9,4V11H4V6H9V4M14,15V18H11V22H13V20H17V17H13V15H21V13H13V11H11V15H14M17,17V18H15V17H17Z" },
                { PackIconExtraKind.AlignMiddleAlt, "M2,11V13H10V19H14V13H22V11H14V5H10V11H2M4,13V11H10V6H14V11H20V13H14V18H10V13H4Z" },
                { PackIconExtraKind.AlignMiddleCenter, "M6,2V6H9V9H2V11H9V15H6V19H8V18H16V19H18V15H15V11H22V9H15V6H18V2H16V4H8V2H6M8,6H16V9H18V11H18V13H16V16H8V13H6V11H6V9H8V6Z" },
                { PackIconExtraKind.AlignRight, "M20,2V15H6V18H20V22H22V2H20M4,4V7H11V4H4M16,4V9H18V4H16M4,9V11H11V9H4M4,13V15H11V13H4Z" },
                { PackIconExtraKind.AlignRightAlt, "M14,2V10H2V14H14V22H16V2H14M18,3V9H21V3H18M3,3V9H12V3H3M3,10V13H12V10H3Z" },
                { PackIconExtraKind.AlignTop, "M10,9H16V21H14V18H8V16H4V11H8V9M11,11V16H13V11H11M6,12V14H7V12H6M17,2V6H20V9H15V11H9V14H11V11H14V2H17M17,4V7H14V4H17Z" },
                { PackIconExtraKind.AlignTopAlt, "M1,2V4H23V2H1M9,6H15V22H9V6Z" },
                { PackIconExtraKind.AlignTopLeft, "M8,9H18V11H13V19H6V14H2V22H13V19H16V14H11V16H8V9Z" },
                { PackIconExtraKind.AlignTopRight, "M6,2H18V14H13V21H7V19H2V4H6V2M16,4H8V16H11V21H14V16H16V4M4,6H6V17H4V6Z" },
                { PackIconExtraKind.DistributeHorizontal, "M2,4V20H4V4H2M5,8V16H10V8H5M12,4V6H16V4H12M8,20V22H12V20H8M18,4V6H22V4H18M13,8V16H18V8H13M20,20V22H5V20H20Z" },
                { PackIconExtraKind.DistributeVertical, "M20,16H22V21H20V16M8,14V16H16V14H8M4,16H6V21H4V16M16,12V10H13V8H17V4H20V6H22V8H17V7H15V9H18V12H16M9,6V9H12V12H9V8H7V6H9M5,3V2H20V4H5V3M18,20V22H5V20H18Z" },
                { PackIconExtraKind.DockBottom, "M9,18H3V16H9V13H11V16H14V18H11V22H9V18M13,4V9H18V4H13M14,6H17V7H14V6Z" },
                { PackIconExtraKind.DockLeft, "M9,5V11H11V2H2V4H6V5H9M7,4V7H4V4H7M13,13H21V11H13V22H15V18H18V16H15V13M18,16V18H15V16H18Z" },
                { PackIconExtraKind.DockRight, "M14,2H16V22H22V20H18V18H21V16H18V8H21V6H18V4H22V2H20V4H16M18,16V8H19V9H20V15H19V16H18Z" },
                { PackIconExtraKind.DockTop, "M14,16H21V18H14V22H8V18H5V16H8V14H5V12H17V14H14V16M16,14V12H13V7H5V9H11V12H13V14H16M16,16H13V18H16V16Z" },
                { PackIconExtraKind.ExchangePosition, "M8 3L12 7H9V13H7V7H4L8 3M16 21L12 17H15V11H17V17H20L16 21Z" },
                { PackIconExtraKind.ExpandSameHeight, "M2,5V7H20V5H2M4,18H6V7H4V18M8,8V18H10V8H8M14,8V18H16V8H14M18,8V18H20V8H18Z" },
                { PackIconExtraKind.ExpandSameSize, "M22,2V14H19V19H15V22H2V9H5V4H9V2H22M18,18V22H20V20H22V4H20V2H7V4H5V6H9V14H11V16H18M15,20V16H11V9L5,9V20H15Z" },
                { PackIconExtraKind.ExpandSameWidth, "M12,2H15V4H17V6H15V9H19V8H22V17H19V16H15V20H16V22H8V20H9V16H5V17H2V8H5V9H9V6H7V4H9V2H12M12,4V6H11V18H12V20H13V4H12M6,10V14H8V10H6M16,10V14H18V10H16Z" },
                { PackIconExtraKind.ResizeSameBottom, "M11,4H13V20H11V18H9V14H7V10H9V6H11V4M2,2V4H20V2H2Z" },
                { PackIconExtraKind.ResizeSameHeight, "M22,11V13H2V11H22M11,4H13V8H15V10H9V8H11V4M15,14V16H13V20H11V16H9V14H15Z" },
                { PackIconExtraKind.ResizeSameLeft, "M13,4H11V8H9V10H15V8H13V4M17,10H19V22H2V20H17V10M18,2V4H22V2H18Z" },
                { PackIconExtraKind.ResizeSameRight, "M17,6H11V14H17V6M19,4H20V8H22V2H19V4M2,2V4H7V16H2V20H7V22H11V20H19V8H7V4H2Z" },
                { PackIconExtraKind.ResizeSameSize, "M22,3H2V9H4V19H20V2H22V3M18,4V6H18V18H6V15H6V6H18V4M17,4H7V13H9V5H17V4M12,17H17V12H12V17M15,10H19V7H20V9H22V2H15V10Z" },
                { PackIconExtraKind.ResizeSameTop, "M11,4H13V22H11V17L9,17V7H11V4M2,2V4H20V2H2M9,14H7V10H9V14M17,17V14H13V16H15V17H17M17,10V9H13V13H17V10Z" },
                { PackIconExtraKind.ResizeSmaeWidth, "M17,2H15V10H17V7H21V9H19V11H22V5H19V7H17V2M2,17V15H4V4H2V2H9V4H8V18H9V20H2V17M16,11H8V13H16V11Z" }
            };
        }
    }

    /// <summary>
    /// Members get implicit values in declaration order, starting at 0 for AlignBottom. Inserting
    /// or reordering members renumbers every member after that point, but the dictionary is keyed
    /// by member rather than by position, so it keeps working.
    /// </summary>
    public enum PackIconExtraKind
    {
        AlignBottom,
        AlignBottomAlt,
        AlignBottomLeft,
        AlignBottomRight,
        AlignCenter,
        AlignCenterAlt,
		AlignLeft,
        AlignLeftAlt,
        AlignMiddle,
        AlignMiddleAlt,
        AlignMiddleCenter,
        AlignRight,
        AlignRightAlt,
        AlignTop,
        AlignTopAlt,
        AlignTopLeft,
        AlignTopRight,
        DistributeHorizontal,
        DistributeVertical,
        /// <summary>
        /// DockRight comes before DockBottom here but after DockLeft in the dictionary; that
        /// difference is harmless because entries are found by key, not by order.
        /// </summary>
        DockRight,
        DockBottom,
        DockLeft,
        DockTop,
        ExchangePosition,
        ExpandSameHeight,
        ExpandSameSize,
        ExpandSameWidth,
        ResizeSameBottom,
        ResizeSameHeight,
        ResizeSameLeft,
        ResizeSameRight,
        ResizeSameSize,
        ResizeSameTop,
        /// <summary>
        /// Last member, with implicit value 33; renaming it requires the same change to its
        /// dictionary key, which the compiler enforces.
        /// </summary>
        ResizeSmaeWidth
    }
}
