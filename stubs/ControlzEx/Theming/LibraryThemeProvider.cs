// Stand-in for ControlzEx.Theming: the provider that a library's themes come from.
namespace ControlzEx.Theming
{
    /// <summary>Names the library whose resource dictionaries make up a theme.</summary>
    public abstract class LibraryThemeProvider
    {
        protected LibraryThemeProvider(string libraryName)
        {
            LibraryName = libraryName;
        }

        public string LibraryName { get; }
    }
}
