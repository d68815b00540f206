/*
 * Two split kinds, Character and Paragraph, valued 0 and 1 by default.
 */
namespace garriTra.Plugins.DesignTools.Models.Split
{
    public enum SplitKind
    {
        Character,

        Paragraph
    }
}
