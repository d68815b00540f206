using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;

namespace garriTra.Plugins.ExportFonts.Helpers
{
    /// <summary>
    /// Finds the file of an installed font through the font list Windows keeps in the registry
    /// ("Arial (TrueType)" = "arial.ttf"), per user first, then for the machine.
    /// </summary>
    public static class FontEmbed
    {
        private const string FontsKey = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Fonts";

        public static string GetFontPath(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            return Find(Registry.CurrentUser) ?? Find(Registry.LocalMachine);

            string Find(RegistryKey root)
            {
                using var key = root.OpenSubKey(FontsKey);
                if (key == null)
                    return null;
                // The value name is the font name followed by its kind in brackets; a collection
                // lists its faces joined by "&".
                var valueName = key.GetValueNames().FirstOrDefault(value =>
                    value.Split('(')[0].Split('&').Any(face => string.Equals(face.Trim(), name, StringComparison.OrdinalIgnoreCase)));
                if (!(key.GetValue(valueName ?? string.Empty) is string file) || valueName == null)
                    return null;
                // Fonts installed for the machine are named relative to the Windows fonts folder.
                return Path.IsPathRooted(file)
                    ? file
                    : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), file);
            }
        }
    }
}
