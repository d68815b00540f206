/*
 * Keeps the library settings in static state that the whole plugin shares. Initialize stores the
 * resource dictionary and builds one setting per content kind. The lookup methods, including
 * extensions on content kinds and ribbon controls, pass that list to
 * LibrarySystemSetting.GetSetting. Initialize must run first, because Settings stays null until it
 * does.
 */
using garriTra.Models.Session.Content;
using garriTra.Plugins.Library.Models;
using Microsoft.Office.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace garriTra.Plugins.WebsiteLibrary.Helpers
{
    public static class LibrarySystemSettingsHelper
    {
        private static Dictionary<String, Object> Resources;
        private static List<LibrarySystemSetting> Settings;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Initialize(Dictionary<String, Object> resources)
        {
            Resources = resources;

            // Pictures comes before Icons, so the settings list keeps this order, and each setting
            // receives the same resource dictionary.
            var composition = new[] { ContentKind.Pictures, ContentKind.Icons };
            Settings = composition.Select(e => new LibrarySystemSetting(Resources, e)).ToList();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<LibrarySystemSetting> GetSettings()
        {
            // Returns the stored list itself, so callers share the instance that the lookups
            // search.
            return Settings;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static LibrarySystemSetting GetSetting(this ContentKind type)
        {
            return LibrarySystemSetting.GetSetting(Settings, type);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static LibrarySystemSetting GetSetting(this IRibbonControl control)
        {
            return LibrarySystemSetting.GetSetting(Settings, control);
        }
    }
}
