/*
 * Loads the WPF theme into Application.Current's merged dictionaries, so Application.Current must
 * exist before construction. Construction sets the acrylic, localization and glyph font globals,
 * merges the generic styles and then an accent, and preloads the light and dark base dictionaries.
 * ChangeThemeByOffice later swaps which base dictionary is merged.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using garriTra.Theme;
using garriTra.Theme.Localization;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.MaterialControls;

namespace garriTra.Controls
{
    public class ThemeManager
    {
        /// <summary>
        /// These are kept as loaded instances because Remove matches by reference, and reloading
        /// the files would give new objects that Remove could not find.
        /// </summary>
        private Dictionary<ColorVariation, ResourceDictionary> BaseAccentsResourceDictionaries;

        public ThemeManager(string accentPath)
        {
            GlobalResources();
            ApplyTheme(accentPath);
        }

        private void GlobalResources()
        {
            ThemeEffectsHelper.IsAcrylicEnabled = false;
            LocalizationManager.Manager = new LocalizationManager
            {
                ResourceManager = Strings.ResourceManager
            };
            LocalizationManager.UseDynamicLocalization = true;

            RadGlyph.GetRegisteredFonts();
            // Reads RadGlyph's private static typeface table by reflection; if the field is
            // missing or has another type, the result is null and the registered fonts stay
            // unchanged.
            var typefaceDictionary =
            typeof(RadGlyph).GetField("registeredTypefaces", BindingFlags.NonPublic | BindingFlags.Static)?
                .GetValue(null) as Dictionary<string, Typeface>;
            if (typefaceDictionary != null)
            {
                // All earlier registrations are dropped, leaving the TelerikWebUI font from the
                // theme assembly as the only one registered.
                typefaceDictionary.Clear();
                RadGlyph.RegisterFont(new FontFamily(new Uri("pack://application:,,,/garriTra.Theme;component/Themes/Fonts/",
                    UriKind.RelativeOrAbsolute), "./#TelerikWebUI"), "TelerikWebUI");
            }

            AddResourceDictionary("garriTra.Controls;component/Themes/Generic.xaml");
            BaseAccentsResourceDictionaries = new Dictionary<ColorVariation, ResourceDictionary>
            {
                {ColorVariation.Light,  GetResourceDictionaryFromName("garriTra.Theme;component/Styles/Accents/BaseLight.xaml")},
                {ColorVariation.Dark,  GetResourceDictionaryFromName("garriTra.Theme;component/Styles/Accents/BaseDark.xaml")},
            };
        }

        private void ApplyTheme(string accentPath = null)
        {
            // A null path falls back to the lorneRix accent.
            accentPath = accentPath ?? "garriTra.Theme;component/Styles/Accents/lorneRix.xaml";
            // The accent is merged after the generic dictionary, so its keys take precedence,
            // because WPF searches later merged dictionaries first.
            AddResourceDictionary(accentPath);
        }

        public void ChangeThemeByOffice(ColorVariation colorVariation)
        {
            foreach (var resourceDictionary in BaseAccentsResourceDictionaries.Values)
            {
                Application.Current.Resources.MergedDictionaries.Remove(resourceDictionary);
            }

            // Added last, the chosen base wins for shared keys; for example, switching from Light
            // to Dark removes Light and appends Dark. Any other value throws here, after both have
            // been removed.
            Application.Current.Resources.MergedDictionaries
                .Add(BaseAccentsResourceDictionaries[colorVariation]);
        }

        private static void AddResourceDictionary(string dictionaryPath)
        {
            var resourceDictionary = GetResourceDictionaryFromName(dictionaryPath);
            Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
        }

        private static ResourceDictionary GetResourceDictionaryFromName(string dictionaryPath)
        {
            return Application.LoadComponent(
                new Uri(dictionaryPath, UriKind.Relative)) as ResourceDictionary;
        }
    }
}
