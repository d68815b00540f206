using System.Collections.Generic;
using garriTra.Core;
using garriTra.Themes.Core;
using garriTra.Themes.Extensions.Helpers;

namespace garriTra.Utils
{
    /// <summary>
    /// Names of view model properties the tutorial reads by reflection.
    /// </summary>
    public static class ViewModelsPropertyNames
    {
        /// <summary>
        /// The folder key of a view model's tutorial media, e.g. "Tutorial.{MediaFolder}.tip_1".
        /// </summary>
        public const string MediaFolder = "MediaFolder";
    }

    /// <summary>
    /// The configuration keys of the add-in: the resources loaded for the current culture.
    /// </summary>
    public static class ConfigurationManager
    {
        public static Dictionary<string, object> Config => LocalizationManager.Instance.Resources;
    }

    /// <summary>
    /// Values kept per view under the add-in's registry key in HKCU.
    /// </summary>
    public static class Registry
    {
        public static string Read(string path, string key, string defaultValue)
        {
            using var subKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ProductPaths.SettingsRegistryPath + @"\" + path);
            return subKey?.GetValue(key, defaultValue)?.ToString() ?? defaultValue;
        }

        public static void Write(string path, string key, object value)
        {
            using var subKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(ProductPaths.SettingsRegistryPath + @"\" + path);
            subKey?.SetValue(key, value?.ToString() ?? string.Empty);
        }
    }

    public static class Browser
    {
        /// <summary>
        /// Opens a URL; when isUrl is false the argument is a configuration key whose value is the
        /// URL, and an unknown key opens nothing.
        /// </summary>
        public static async void OpenUrl(string urlOrKey, bool isUrl)
        {
            var url = isUrl ? urlOrKey : ConfigurationManager.Config.TryGetValue(urlOrKey, out var value) ? value as string : null;
            if (!string.IsNullOrEmpty(url))
            {
                await MetroViewModelHelper.OpenUrl(url);
            }
        }
    }
}
