/*
 * Shared string keys as compile-time constants. Their values are built into callers, so changing
 * one needs those callers rebuilt.
 */
namespace garriTra.Models.Session.Content
{
    public static class ContentConst
    {
        public const string DefaultFileKey = "default";
        public const string XmlFileKey = "xml";
        public const string PptxFileKey = "pptx";
        public const string JpgFileKey = "jpg";
        public const string PngFileKey = "png";
        public const string FilesKey = "files";
    }
}
