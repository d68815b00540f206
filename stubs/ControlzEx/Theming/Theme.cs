// Stand-in for ControlzEx.Theming: a theme made of library theme dictionaries.
using System.Collections.Generic;
using System.Windows;

namespace ControlzEx.Theming
{
    /// <summary>A theme: the library dictionaries that are merged into an application together.</summary>
    public class Theme
    {
        private readonly List<LibraryTheme> _libraryThemes = new List<LibraryTheme>();

        public Theme(LibraryTheme libraryTheme)
        {
            Name = libraryTheme.Name;
            AddLibraryTheme(libraryTheme);
        }

        public string Name { get; }

        public IEnumerable<ResourceDictionary> GetAllResources()
        {
            foreach (var libraryTheme in _libraryThemes)
            {
                yield return libraryTheme.Resources;
            }
        }

        public Theme AddLibraryTheme(LibraryTheme libraryTheme)
        {
            if (!_libraryThemes.Contains(libraryTheme))
            {
                _libraryThemes.Add(libraryTheme);
            }

            return this;
        }
    }
}
