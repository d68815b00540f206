/*
 * Three kinds of content file; Thumbnail is the zero default.
 */
namespace garriTra.Models.Content
{
    public enum ContentFileType
    {
        Thumbnail,
        Gallery,
        File,
    }
}
