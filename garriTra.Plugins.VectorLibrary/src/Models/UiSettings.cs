/*
 * Holds the fixed grid and filter layout values that the vector library view model copies at
 * construction; the static constructor builds both once, and every reader gets the same two shared
 * instances.
 */
using garriTra.Models.Content;

namespace garriTra.Plugins.VectorLibrary.Models
{
    public static class UiSettings
    {
        public static UniformLayoutModel UniformLayout => _uniformLayout;

        public static FilterLayoutModel FilterLayout => _filterLayout;

        #region Fields

        private static readonly UniformLayoutModel _uniformLayout;
        private static readonly FilterLayoutModel _filterLayout;

        #endregion

        #region .ctor

        static UiSettings()
        {
            _uniformLayout = new UniformLayoutModel(2, 5, 186, 104, true);
            _filterLayout = new FilterLayoutModel(true, true, false, true);
        }

        #endregion
    }
}
