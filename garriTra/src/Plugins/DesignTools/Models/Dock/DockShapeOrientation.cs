/*
 * Enumerates six lowercase orientation values: four sides, center and fit.
 */
using garriTra.Plugins.DesignTools.Models.Dock.Classes;
using MoreLinq.Extensions;

namespace garriTra.Plugins.DesignTools.Models.Dock;

public enum DockShapeOrientation
{
    top,
    bottom,
    left,
    right,
    center,
    fit
}
