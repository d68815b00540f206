using garriTra.Models.Event;
using garriTra.Themes.Core;
using garriTra.Themes.Extensions.Mvx.Core;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using ControlzEx.Theming;
using garriTra.Themes.Core.Controls.DialogWindows;
using MahApps.Metro;
using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro.Theming;
using MvvmCross.Core;
using MvvmCross.Platforms.Wpf.Core;
using MvvmCross.Platforms.Wpf.Views;
using WpfApplicationBase = System.Windows.Application;

namespace garriTra.Themes.Extensions.Mvx.Views
{
    /// <summary>
    /// Represents the MvvmCross application for the MahApps.Metro library
    /// </summary>
    public class MetroMvxApplication : MvxApplication
    {
        /// <summary>
        /// The styles dictionary is merged when the application is built, so every later window and
        /// view can resolve these styles.
        /// </summary>
        public MetroMvxApplication()
        {
            // Add resource dictionary for various custom styles
            Resources.MergedDictionaries.Add(new ResourceDictionary()
            {
                Source = new Uri("/garriTra;component/src/Themes/Core/Resources/Dictionaries/garriTra.Styles.xaml", UriKind.Relative)
            });
        }

        /// <summary>
        /// The map starts empty, so ChangeTheme does nothing until InitializeTheme has filled it.
        /// </summary>
        private Dictionary<ColorVariation, Theme> _colorThemesMap = new Dictionary<ColorVariation, Theme>();

        /// <summary>
        /// This guard stops a second call from adding the library themes to the theme manager
        /// again.
        /// </summary>
        private bool _isThemeInitialized;

        public ColorVariation ColorVariation { get; private set; }

        public event EventHandler<EventArgs<ColorVariation>> ColorVariationChanged;

        /// <summary>
        /// Registers the Setup type in the ioc container
        /// </summary>
        /// <remarks>
        /// Override this method if you need to change which instance should be used, e.g. you have subclassed one of the setup instances. <br/>
        /// By default, the setup is configured with the <see cref="MetroMvxWpfSetup{TApplication}"/> instance and thus supports MahApps.Metro dialogs, window management and general theming.
        /// </remarks>
        protected override void RegisterSetup()
        {
            // The setup type is generic over the view-model application class from the ViewModels
            // namespace, not over this view class. All loaded assemblies are passed so the setup
            // can find views and view models in any of them.
            RegisterMetroSetupType();

            // Setup must be initialized before the registrations below, because IoCProvider is
            // only available after that.
            MvxWpfSetupSingleton.EnsureSingletonAvailable(this.Dispatcher, null).EnsureInitialized();

            // The dispatcher and both dialog coordinators are registered as singletons, so view
            // models can get them by injection instead of reaching for static instances.
            MvvmCross.Mvx.IoCProvider.RegisterSingleton(typeof(Dispatcher), this.Dispatcher);
            MvvmCross.Mvx.IoCProvider.RegisterSingleton(typeof(IDialogCoordinator), DialogCoordinator.Instance);
            MvvmCross.Mvx.IoCProvider.RegisterSingleton(typeof(IDialogWindowCoordinator), DialogWindowCoordinator.Instance);
        }

        /// <summary>
        /// Registers the setup type; an application whose library subclasses the setup registers
        /// that one instead.
        /// </summary>
        protected virtual void RegisterMetroSetupType() =>
            this.RegisterSetupType<MetroMvxWpfSetup<ViewModels.MetroMvxApplication>>(AppDomain.CurrentDomain.GetAssemblies());

        /// <summary>
        /// Initializes the MahApps.Metro theme for the current application
        /// </summary>
        /// <param name="lightAccentPath"></param>
        /// <param name="darkAccentPath"></param>
        public void InitializeTheme(string lightAccentPath = null, string darkAccentPath = null)
        {
            if (_isThemeInitialized) return;

            // Each accent path falls back to the dictionary built into this assembly when the
            // caller passes null.
            var lightAccent = lightAccentPath ?? "pack://application:,,,/garriTra;component/src/Themes/Core/Resources/Dictionaries/garriTra.LightAccent.xaml";
            var lightTheme = ThemeManager.Current.AddLibraryTheme(new LibraryTheme(new Uri(lightAccent), MahAppsLibraryThemeProvider.DefaultInstance));

            var darkAccent = darkAccentPath ?? "pack://application:,,,/garriTra;component/src/Themes/Core/Resources/Dictionaries/garriTra.DarkAccent.xaml";
            var darkTheme = ThemeManager.Current.AddLibraryTheme(new LibraryTheme(new Uri(darkAccent), MahAppsLibraryThemeProvider.DefaultInstance));

            // Only Light and Dark are mapped, so ChangeTheme ignores any other variation.
            _colorThemesMap = new Dictionary<ColorVariation, Theme>()
            {
                {ColorVariation.Light, lightTheme},
                {ColorVariation.Dark, darkTheme},
            };

            // The flag is set only after both themes are added, so an exception from
            // AddLibraryTheme leaves initialization open to retry.
            _isThemeInitialized = true;
        }

        /// <summary>
        /// Sets the main theme variation for the current application
        /// </summary>
        /// <param name="colorVariation"></param>
        public void ChangeTheme(ColorVariation colorVariation)
        {
            Theme mahAppsTheme;

            // Before InitializeTheme, or for an unmapped variation, this returns without changing
            // the theme, the property or raising the event.
            if (!_colorThemesMap.TryGetValue(colorVariation, out mahAppsTheme)) return;

            ThemeManager.Current.ChangeTheme(
                WpfApplicationBase.Current,
                mahAppsTheme
            );

            // The property and the event change only after the theme manager has applied the new
            // theme.
            ColorVariation = colorVariation;

            ColorVariationChanged?.Invoke(this, new EventArgs<ColorVariation>(colorVariation));
        }
    }
}
