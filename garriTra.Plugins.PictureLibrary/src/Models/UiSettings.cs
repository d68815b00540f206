/*
 * Builds the picture library and uploader layouts once in a static constructor, so every caller
 * shares the same instances through read-only properties.
 */
using garriTra.Models.Content;

namespace garriTra.Plugins.PictureLibrary.Models
{
    /// <summary>
    /// 图片库与图片上传的布局, 静态构造时建好, 各处共用
    /// </summary>
    public static class UiSettings
    {
        public static UniformLayoutModel UniformLayout { get; }
        public static FilterLayoutModel FilterLayout { get; }
        public static UniformLayoutModel UploaderUniformLayout { get; }

        /// <summary>
        /// The runtime runs this once, before the first access to any property, so none of the
        /// properties is read before it is set.
        /// </summary>
        static UiSettings()
        {
            UniformLayout = new UniformLayoutModel(4, 4, 140, 105, true);
            FilterLayout = new FilterLayoutModel();
            UploaderUniformLayout = new UniformLayoutModel(4, 3, 93, 93, true);
        }
    }
}
