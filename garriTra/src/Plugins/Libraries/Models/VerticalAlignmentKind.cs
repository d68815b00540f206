/*
 * Vertical alignments Top, Middle, Bottom or Stretch, valued 0 to 3 by default.
 */
namespace garriTra.Plugins.Libraries.Models
{
    public enum VerticalAlignmentKind
    {
        Top,

        Middle,

        Bottom,

        Stretch
    }
}
