/*
 * Defines six named values numbered 0 through 5 in declaration order.
 */
namespace garriTra.Plugins.CompressPresentation.Models
{
    /// <summary>
    /// Reordering or inserting members shifts the numbers of later members.
    /// </summary>
    public enum CompressPresentationKind
    {
        Layout,
        Animation,
        OffSlideContent,
        InvisibleContent,
        Note,
        Comment,
    }
}
