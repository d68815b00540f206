/*
 * Defaults for upload artifacts: widths, extensions and filters for thumbnail and gallery images,
 * plus the language code UploadHelper puts into generated file names.
 */
namespace garriTra.Plugins.Libraries.Helpers
{
    public static class UploadConst
    {
        #region Full Const Name

        #region Thumbnail

        public const int DefaultThumbnailWidth = 720;
        public const string DefaultThumbnailExtension = "jpg";
        public const string DefaultThumbnailFilter = "JPG";

        #endregion

        #region Gallery

        public const int DefaultGalleryWidth = 960;

        public const string DefaultGalleryExtension = "jpg";
        public const string DefaultGalleryFilter = "JPG";

        #endregion

        #region Multiple Languages

        public const string DefaultLanguage = "zh-Hans";

        #endregion

        #endregion
    }
}
