/*
 * Holds the shared, read-only layout settings, built once in the static constructor: a grid layout
 * for browsing icons, a grid layout for the uploader, and a filter layout created with four true
 * arguments.
 */
using garriTra.Models.Content;

namespace garriTra.Plugins.IconLibrary.Models
{
    public static class UiSettings
    {
        public static UniformLayoutModel UniformLayout { get; }
        public static FilterLayoutModel FilterLayout { get; }
        public static UniformLayoutModel UploaderUniformLayout { get; }

        static UiSettings()
        {
            // A 6 by 8 grid gives 48 cells per page, each 62 wide and 62 + 32 + 32 = 126 tall
            // around a 62 by 62 inner area.
            UniformLayout = new UniformLayoutModel(
                columns: 6,
                rows: 8,
                itemWidth: 62,
                itemHeight: 62 + 32 + 32,
                innerWidth: 62,
                innerHeight: 62,
                isBorderVisible: true);
            FilterLayout = new FilterLayoutModel(true, true, true, true);
            // A 4 by 3 grid gives 12 cells, each 93 + 48 + 48 = 189 tall.
            UploaderUniformLayout = new UniformLayoutModel(
                columns: 4,
                rows: 3,
                itemWidth: 93,
                itemHeight: 93 + 48 + 48,
                innerWidth: 93,
                innerHeight: 93,
                isBorderVisible: true);
        }
    }
}
