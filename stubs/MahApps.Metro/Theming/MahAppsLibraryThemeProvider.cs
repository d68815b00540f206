// Stand-in for MahApps.Metro.Theming: the provider of MahApps.Metro's library themes.
using ControlzEx.Theming;

namespace MahApps.Metro.Theming
{
    public class MahAppsLibraryThemeProvider : LibraryThemeProvider
    {
        public static readonly MahAppsLibraryThemeProvider DefaultInstance = new MahAppsLibraryThemeProvider();

        public MahAppsLibraryThemeProvider() : base("MahApps.Metro")
        {
        }
    }
}
