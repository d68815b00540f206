/*
 * Three color targets, Fill, Line and Text, valued 0 to 2 by default.
 */
namespace garriTra.Plugins.Libraries.Models
{
    public enum ColorFormatKind
    {
        Fill,

        Line,

        Text
    }
}
