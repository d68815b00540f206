// Stand-in for ControlzEx.Theming: keeps the known themes and swaps them in an application's resources.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ControlzEx.Theming
{
    /// <summary>The known themes, and the one merged into each application.</summary>
    public class ThemeManager
    {
        private static ThemeManager _current;

        private readonly List<Theme> _themes = new List<Theme>();
        private readonly Dictionary<Application, Theme> _appliedThemes = new Dictionary<Application, Theme>();

        public static ThemeManager Current => _current ??= new ThemeManager();

        /// <summary>
        /// Adds the library theme to the theme of the same name, or to a new theme, and returns
        /// that theme.
        /// </summary>
        public Theme AddLibraryTheme(LibraryTheme libraryTheme)
        {
            if (libraryTheme == null)
            {
                throw new ArgumentNullException(nameof(libraryTheme));
            }

            var theme = _themes.FirstOrDefault(t => t.Name == libraryTheme.Name);
            if (theme != null)
            {
                return theme.AddLibraryTheme(libraryTheme);
            }

            theme = new Theme(libraryTheme);
            _themes.Add(theme);
            return theme;
        }

        /// <summary>
        /// Takes the dictionaries of the application's present theme out of its resources and
        /// merges in those of the new theme.
        /// </summary>
        public Theme ChangeTheme(Application app, Theme newTheme)
        {
            if (app == null)
            {
                throw new ArgumentNullException(nameof(app));
            }

            if (newTheme == null)
            {
                throw new ArgumentNullException(nameof(newTheme));
            }

            var merged = app.Resources.MergedDictionaries;
            if (_appliedThemes.TryGetValue(app, out var oldTheme))
            {
                if (oldTheme == newTheme)
                {
                    return newTheme;
                }

                foreach (var dictionary in oldTheme.GetAllResources())
                {
                    merged.Remove(dictionary);
                }
            }

            foreach (var dictionary in newTheme.GetAllResources())
            {
                merged.Add(dictionary);
            }

            _appliedThemes[app] = newTheme;
            return newTheme;
        }
    }
}
