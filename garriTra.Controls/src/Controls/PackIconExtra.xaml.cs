/*
 * Declares a fixed set of icon kinds and a ControlzEx PackIconBase control that maps each kind to
 * a vector path string. The constructor hands the base class a factory, which the base uses to
 * look up the geometry for the chosen Kind. The static constructor points the control at its own
 * default style.
 */
using System.Collections.Generic;
using System.Windows;
using ControlzEx;

namespace garriTra.Controls.Controls
{
  /// <summary>
  /// An enum that provides all possible values for the PackIconExtra
  /// </summary>
  public enum PackIconExtraKind
  {
    /// <summary>
    /// Each member has an entry in GetDataDictionary, and any member added here needs one there
    /// too.
    /// </summary>
    Tieba,
    Huaban,
    Qzone
  }

  public class PackIconExtra : PackIconBase<PackIconExtraKind>
  {
    static PackIconExtra()
    {
      // Overriding the style key lets a default style keyed to PackIconExtra apply instead of the
      // base type's style.
      DefaultStyleKeyProperty.OverrideMetadata(typeof(PackIconExtra), new FrameworkPropertyMetadata(typeof(PackIconExtra)));
    }

    /// <summary>
    /// The method is passed as a delegate rather than called here, so the dictionary is built only
    /// when the base class asks for it.
    /// </summary>
    public PackIconExtra() : base(GetDataDictionary)
    {
    }

    /// <summary>
    /// Builds a new dictionary on every call; each value is path markup used as icon geometry,
    /// keyed by its PackIconExtraKind.
    /// </summary>
    private static IDictionary<PackIconExtraKind, string> GetDataDictionary()
    {
      return new Dictionary<PackIconExtraKind, string>
      {
        { PackIconExtraKind.Tieba, "M971.008 266.944c20.064 0 35.008 15.008 35.008 35.008 0 20-15.008 35.008-35.008 35.008l-156 0.992 156.992 158.016c15.008 15.008 15.008 35.008 0 51.008s-38.496 14.496-53.504 0.544l-156.992-156.032v156.992c0 20-15.008 35.008-35.008 35.008-20 0-35.008-15.008-35.008-35.008v-156.992l-158.016 156.992c-14.496 15.008-38.496 15.520-51.968-0.544-13.504-15.008-13.504-35.008 0-51.008l156.032-156.992-156.032 0.992c-20 0-35.008-15.008-35.008-35.008 0-20 15.008-35.008 35.008-35.008h156.032v-158.944c0-20 15.008-35.008 35.008-35.008s35.008 15.008 35.008 35.008v156.992l158.912-156.992c15.008-15.008 39.008-15.472 53.504 0.544 13.504 14.976 13.504 35.008 0 50.976l-156 158.944h156zM513.056 960c-20.032-100.032-73.472-188.448-146.528-254.912-107.584-97.984-253.024-129.056-273.024-136-90.976-28.992-154.016-112.768-157.504-208.096 0-130.976 103.488-258.016 230.464-282.944 127.008-24.064 324.512-24.064 451.488 0 126.976 24.992 230.48 151.968 230.48 282.944 0 51.008-16 100.064-43.008 143.008-71.008 120-164.48 209.504-271.008 258.912 74.016 66.528 128.032 155.008 148.032 256.064h-26.496l-13.504 0.992z" },
        { PackIconExtraKind.Huaban, "M454.496 681.888c-50.56 0-76.896-25.888-76.896-73.888l-0.064-26.24c0-178.112 37.344-206.656 209.536-206.656h161.024c66.432 0 103.776 18.752 103.776 55.232 0 34.376-35.808 56.544-103.776 56.544h-161.024c-53.056 0-76.896 9.632-76.896 27.456v26.24c0 51.84-25.888 72.768-76.832 72.768z m273.92 136.24c50.88 0 76.8 25.024 76.8 72.960v27.456c0 51.84-25.92 73.888-76.8 73.888H493.984c-51.936 0-76.928-24.032-76.928-72.896v-26.24c0-18.624-7.840-26.432-27.52-26.432h-56.608c-64.896 0-100.64-29.312-100.64-55.168 0-38.592 33.344-56.608 100.64-56.608z m220.64-403.2c50.88 0 76.8 26.976 76.8 73.92v300.16c0 49.888-25.92 73.92-76.8 73.92-50.912 0-76.832-25.088-76.832-73.92v-300.16c0-49.92 25.024-73.92 75.904-73.92z" },
        { PackIconExtraKind.Qzone, "M929.664 304.96H136.992A44.544 44.544 0 0 0 98.336 327.36a43.84 43.84 0 0 0 0 44.928l396.16 682.176a44.032 44.032 0 0 0 77.12 0.192l396.8-683.392a43.904 43.904 0 0 0 0-44.8 44.608 44.608 0 0 0-45.12-22.144zM511.296 805.376L224.32 310.4h573.312z" }
      };
    }
  }
}
