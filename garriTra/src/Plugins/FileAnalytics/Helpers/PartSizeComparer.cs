/*
 * Orders part-size entries largest first by negating Size.CompareTo, and any pair that is not both
 * IOpenXmlPartSize counts as equal.
 */
using garriTra.Plugins.FileAnalytics.Models;

namespace garriTra.Plugins.FileAnalytics.Helpers;

public class PartSizeComparer : global::System.Collections.IComparer
{

    public int Compare(object x, object y)
    {
        if (x is IOpenXmlPartSize xPoints && y is IOpenXmlPartSize yPoints)
        {
            return -xPoints.Size.CompareTo(yPoints.Size);
        }

        return 0;
    }
}
