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
        /// Two columns of eight cells of 372 by 52; the 205 by 40 image fits inside that height.
        /// </summary>
        private static readonly UniformLayoutModel uniformLayout = new UniformLayoutModel(columns: 2, rows: 8, itemWidth: 372, itemHeight: 52, innerWidth: 205, innerHeight: 40, isBorderVisible: true);

        private static readonly FilterLayoutModel filterLayout = new FilterLayoutModel(true, true, false, true);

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
