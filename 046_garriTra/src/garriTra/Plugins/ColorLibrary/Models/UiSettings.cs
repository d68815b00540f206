using garriTra.Models.Content;

namespace garriTra.Plugins.ColorLibrary.Models
{
    /// <summary>
    /// Fixed layout and filter settings for showing the color library's items; one shared instance
    /// of each is built once and returned on every access.
    /// </summary>
    public static class UiSettings
    {
        /// <summary>
        /// Cells are 372 by 52 with 10 padding, and the 205 by 40 image fits inside that height.
        /// </summary>
        private static readonly UniformLayoutModel uniformLayout = new UniformLayoutModel(BaseCellAspectRatio: 1, Padding: 10, Width: 372, Height: 52, ImageWidth: 205, ImageHeight:40, IsAutoSize:true);

        private static readonly FilterLayoutModel filterLayout = new FilterLayoutModel(ShowImageLayer: true, ShowTitleLayer: true, ShowDescription: false, ShowTag: true);

        public static UniformLayoutModel UniformLayout
        {
            get { return uniformLayout; }
        }

        public static FilterLayoutModel FilterLayout
        {
            get { return filterLayout; }
        }
    }
}
