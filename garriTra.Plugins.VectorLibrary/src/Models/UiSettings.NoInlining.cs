/*
 * Holds two shared layout models that are built once, when the class is first used, and exposed
 * through read-only getters. Every caller gets the same instances.
 */
using System.Runtime.CompilerServices;
using garriTra.Models.Content;

namespace garriTra.Plugins.VectorLibrary.Models
{
    public static class UiSettings
    {
        private static readonly UniformLayoutModel uniformLayout;
        private static readonly FilterLayoutModel filterLayout;

        public static UniformLayoutModel UniformLayout
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return uniformLayout;
            }
        }

        public static FilterLayoutModel FilterLayout
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return filterLayout;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static UiSettings()
        {
            UniformLayoutModel layout = new UniformLayoutModel(2, 5, 186d, 104d, true);
            filterLayout = new FilterLayoutModel(true, true, false, true);
            // The runtime finishes the static constructor before any getter runs, so neither
            // getter can return an unassigned null.
            uniformLayout = layout;
        }
    }
}
