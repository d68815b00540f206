/*
 * Builds, once per process, a sorted map from font family name to font file path for the
 * machine-wide and per-user font locations. For each location it reads the Fonts registry key
 * first and then loads the font files from the matching folder. The first file recorded for a name
 * is kept, so registry entries win over files in the same folder. Search tries an exact key and
 * then the name that System.Drawing resolves.
 */
using Microsoft.Win32;

using MvvmCross;
using Microsoft.Extensions.Logging;
using garriTra.Helpers.TextHelper;

using System;
using System.Collections.Generic;
using System.Drawing.Text;
using System.IO;
using System.Linq;

namespace garriTra.Helpers.ApplicationHelper
{
    public class FontFamilyHelper
    {
        private static readonly object Sync;
        /// <summary>
        /// Keys use the default string comparer, so lookups are case-sensitive, and values are full
        /// file paths.
        /// </summary>
        private static readonly SortedDictionary<string, string> Fonts;
        /// <summary>
        /// Extensions are lowercased before the check, so .TTF files also match.
        /// </summary>
        private static readonly List<string> AllowedExtensions;

        static FontFamilyHelper()
        {
            Sync = new object();
            AllowedExtensions = new List<string> { ".ttf", ".ttc", ".otf", ".fon" };

            lock (Sync)
            {
                Fonts = new SortedDictionary<string, string>();

                Dictionary<string, RegistryKey> subKeys = new Dictionary<string, RegistryKey>();

                // Each Fonts folder is paired with the registry key listing fonts installed there.
                // OpenSubKey returns null when the key is absent, and FetchFontsFromRegistry then
                // skips it.
                subKeys.Add(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), 
                    Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Fonts", false));

                subKeys.Add(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Microsoft\Windows\Fonts"),
                    Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Fonts", false));

                foreach (var subKey in subKeys)
                {
                    var fontsFolder = subKey.Key;
                    // The using disposes the key even when the folder is missing and the pair is
                    // skipped.
                    using (var fontsRegistryKey = subKey.Value)
                    {
                        if (!Directory.Exists(fontsFolder))
                            continue;

                        // 查询字体注册表
                        FetchFontsFromRegistry(fontsFolder, fontsRegistryKey);

                        // 查询字体文件
                        GetFontsFromFolder(fontsFolder);
                    }
                }
            }
        }

        private static void AddFont(string fontName, string fontFile)
        {
            var keyName = fontName?.Trim();
            // Names are trimmed and blank ones ignored, and an existing name keeps its first file.
            if (string.IsNullOrWhiteSpace(fontName))
                return;

            if (Fonts.ContainsKey(keyName))
                return;

            Fonts.Add(keyName, fontFile);
        }

        private static void FetchFontsFromRegistry(string fontsFolder, RegistryKey fontsRegistryKey)
        {
            if (fontsRegistryKey == null)
                return;

            foreach (var name in fontsRegistryKey.GetValueNames())
            {
                try
                {
                    string typeface = name.TrimEndString("(OpenType)").TrimEndString("(TrueType)");
                    if (Fonts.ContainsKey(typeface))
                        continue;

                    // A value without ':' is a file name relative to the Fonts folder; for
                    // example, arial.ttf becomes the folder path joined with arial.ttf. Entries
                    // whose file does not exist are skipped.
                    string value = fontsRegistryKey.GetValue(name).ToString();
                    if (!value.Contains(":"))
                        value = Path.Combine(fontsFolder, value);

                    if (!File.Exists(value))
                        continue;

                    // Only names that list several typefaces joined by '&' are added here; 'A & B'
                    // yields 'A' and 'B' once AddFont trims them.
                    if (!typeface.Contains("&"))
                        continue;

                    foreach (var singleTypeface in typeface.Split('&'))
                    {
                        AddFont(singleTypeface, value);
                    }
                }
                catch (Exception ex)
                {
                    // A failure on one value is logged, and the loop goes on with the next value.
                    Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, $"fail to get font from registry: {name}");
                }
            }
        }

        public static void GetFontsFromFolder(string fontsFolder)
        {
            var files = Directory.GetFiles(fontsFolder).Where(s =>
            {
                var extension = System.IO.Path.GetExtension(s).ToLower();
                return AllowedExtensions.Contains(extension);
            }).ToList();

            using (var fontCollection = new PrivateFontCollection())
            {
                foreach (var file in files)
                {
                    if (File.Exists(file))
                    {
                        try
                        {
                            // Families present after the file is added but absent before are
                            // credited to that file. A file whose families were already loaded
                            // from an earlier file adds no names.
                            var oldFamilies = fontCollection.Families.ToList();

                            fontCollection.AddFontFile(file);

                            foreach (var font in fontCollection.Families.ToList().Except(oldFamilies))
                            {
                                var fontName = font.Name;
                                if (Fonts.ContainsKey(fontName))
                                    continue;

                                AddFont(fontName, file);
                            }
                        }
                        catch (Exception ex)
                        {
                            Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, $"fail to get font from file: {file}");
                        }
                    }
                }
            }
        }

        public static string Search(string fontName)
        {
            string result = SearchExact(fontName);
            if (result is not null)
                return result;

            try
            {
                // When no exact key matches, System.Drawing resolves the name to an installed
                // family and that family's Name is tried. A name it cannot resolve throws, and the
                // method returns null.
                var f = new System.Drawing.FontFamily(fontName);
                result = SearchExact(f.Name);
            }
            catch (Exception)
            {
                result = null;
            }
            return result;
        }

        private static string SearchExact(string fontName)
        {
            return Fonts.TryGetValue(fontName, out var result) ? result : null;
        }

        /// <summary>
        /// The query is deferred and sorts the current keys each time it is enumerated.
        /// </summary>
        public static IEnumerable<string> GetFontNames()
        {
            return Fonts.Keys.OrderBy(s => s);
        }
    }
}
