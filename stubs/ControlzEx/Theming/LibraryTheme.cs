// Stand-in for ControlzEx.Theming: one resource dictionary of a library that belongs to a theme.
using System;
using System.Windows;

namespace ControlzEx.Theming
{
    /// <summary>A theme dictionary of one library, loaded from its address.</summary>
    public class LibraryTheme
    {
        public LibraryTheme(Uri resourceAddress, LibraryThemeProvider libraryThemeProvider)
        {
            if (resourceAddress == null)
            {
                throw new ArgumentNullException(nameof(resourceAddress));
            }

            LibraryThemeProvider = libraryThemeProvider;
            Resources = new ResourceDictionary { Source = resourceAddress };
            Name = resourceAddress.OriginalString;
        }

        /// <summary>The address the dictionary was loaded from; it names the theme too.</summary>
        public string Name { get; }

        public LibraryThemeProvider LibraryThemeProvider { get; }

        public ResourceDictionary Resources { get; }
    }
}
