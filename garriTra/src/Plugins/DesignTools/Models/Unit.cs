/*
 * Two length units, Centimeter and Inch, valued 0 and 1 by default.
 */
namespace garriTra.Plugins.DesignTools.Models
{
    public enum Unit
    {
        Centimeter,
        Inch
    }
}
