/*
 * Holds the library view's layout and filter settings, which are built once in the static
 * constructor and exposed as read-only shared instances.
 */
using garriTra.Models.Content;

namespace garriTra.Plugins.SmartDiagramLibrary.Models
{
    /// <summary>
    /// UI设置
    /// </summary>
    public static class UiSettings
    {
        public static UniformLayoutModel UniformLayout { get; }
        public static FilterLayoutModel FilterLayout { get; }

        /// <summary>
        /// The static constructor runs before the first access, so neither property is ever read as
        /// null.
        /// </summary>
        static UiSettings()
        {
            UniformLayout = new UniformLayoutModel(2, 5, 186, 104, true);
            FilterLayout = new FilterLayoutModel(true, true, true, true);
        }
    }
}
