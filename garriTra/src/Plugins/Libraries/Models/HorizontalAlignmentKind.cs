/*
 * Horizontal alignments Left, Center, Right or Stretch, valued 0 to 3 by default.
 */
namespace garriTra.Plugins.Libraries.Models
{
    public enum HorizontalAlignmentKind
    {
        Left,

        Center,

        Right,

        Stretch
    }
}
