/*
 * Builds, once per process, a sorted map from font family names to font file paths and answers
 * lookups against it. The static constructor pairs the system fonts folder with the machine-wide
 * registry font list, and the per-user fonts folder with the current user's list. For each folder
 * that exists, it reads the registry entries first and then loads the font files in the folder to
 * read their family names. Because AddFont never overwrites an entry, whichever source adds a name
 * first keeps its path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using garriTra.BaseHelpers;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;

namespace garriTra.Helpers.ApplicationHelper;

public static class FontFamilyHelper
{
    /// <summary>
    ///     Название шрифта: путь к файлу шрифта
    /// </summary>
    private static readonly SortedDictionary<string, string> Fonts;

    private static readonly object _locker = new();

    /// <summary>
    ///     Расширения файлов шрифтов, которые читаются из папки.
    /// </summary>
    private static readonly List<string> PoorFonts =
    [
        DalveDex.Resources.Lcd1, DalveDex.Resources.Lcd2, DalveDex.Resources.Lcd3,
        DalveDex.Resources.Lcd4
    ];

    static FontFamilyHelper()
    {
        lock (_locker)
        {
            Fonts = new SortedDictionary<string, string>();

            // Each folder is paired with the registry key that lists the fonts installed there.
            // OpenSubKey returns null when a key is missing, and GetFontsFromRegistry tolerates
            // that.
            var fonts = new Dictionary<string, RegistryKey>
            {
                {
                    Environment.GetFolderPath(Environment.SpecialFolder.Fonts),
                    Registry.LocalMachine.OpenSubKey(
                        DalveDex.Resources.Software_Micorosft_Windows_CurrentVersion_Fonts)
                },
                {
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                        DalveDex.Resources.Microsoft, DalveDex.Resources.Windows, DalveDex.Resources.Fonts),
                    Registry.CurrentUser.OpenSubKey(
                        DalveDex.Resources.Software_Micorosft_Windows_CurrentVersion_Fonts)
                }
            };

            foreach (var pair in fonts)
            {
                var fontsFolder = pair.Key;
                var fontsKey = pair.Value;
                try
                {
                    // A missing folder skips both sources for that pair, but the finally block
                    // still disposes its key.
                    if (!Directory.Exists(fontsFolder)) continue;

                    GetFontsFromRegistry(fontsFolder, fontsKey);
                    GetFontsFromFolder(fontsFolder);
                }
                finally
                {
                    fontsKey?.Dispose();
                }
            }
        }
    }

    private static void AddFont(string name, string value)
    {
        // Names are trimmed, so the parts split around '&' in "A & B" become "A" and "B"; empty
        // results are dropped.
        var key = name.Trim();
        if (string.IsNullOrEmpty(key)) // Пустое имя
            return;

        if (Fonts.ContainsKey(key)) // Уже есть
            return;

        Fonts.Add(key, value);
    }

    private static void GetFontsFromRegistry(string fontsFolder, RegistryKey fontsKey)
    {
        if (fontsKey == null) return;

        foreach (var fullName in fontsKey.GetValueNames())
            try
            {
                // The value name with both type markers removed becomes the lookup key. If the key
                // is already present, an earlier source has handled that entry.
                var key = fullName
                    .Replace(DalveDex.Resources.TrueType, "")
                    .Replace(DalveDex.Resources.OpenType, "");

                if (Fonts.ContainsKey(key)) continue; // Уже, пропускаем

                // Registry data that lacks the marker is treated as a bare file name and resolved
                // against the fonts folder. Otherwise it is stored as read.
                var fileName = fontsKey.GetValue(fullName).ToString();
                if (!fileName.Contains(DalveDex.Resources._ttf)) // Это сокращенная версия каталога
                    fileName = Path.Combine(fontsFolder, fileName); // Меняем на полный путь

                foreach (var name in key.Split('&')) // Может быть несколько имён через &
                    AddFont(name, fileName);
            }
            catch (Exception ex)
            {
                // Any failure on one value, such as null data making ToString throw, is logged and
                // skips only that entry.
                LoggingHelper.LogManager.Instance.Resolve<Microsoft.Extensions.Logging.ILogger>()
                    .LogInformation(ex,
                        $"{DalveDex.Resources._1180_85_329c_756a_6807_683c}{fullName}");
            }
    }

    /// <summary>
    ///     Collect the names of the fonts in the folder
    /// </summary>
    public static void GetFontsFromFolder(string fontsFolder)
    {
        // Only files whose lowercased extension appears in PoorFonts are loaded.
        var files = Directory.EnumerateFiles(fontsFolder)
            .Where(s => PoorFonts.Contains(Path.GetExtension(s).ToLower()))
            .ToList();

        var privateFontCollection = new PrivateFontCollection();
        try
        {
            // File.Exists checks each file again, because a file can vanish between enumeration
            // and loading.
            foreach (var fontFile in files.Where(File.Exists))
                try
                {
                    // The families are captured before the add, so the difference afterwards gives
                    // the families this file contributed. Names that are already mapped are
                    // dropped.
                    var cft = privateFontCollection.Families.ToList();
                    privateFontCollection.AddFontFile(fontFile);

                    var pft = privateFontCollection.Families.Except(cft).Select(s => s.Name).Where(s => !Fonts.ContainsKey(s))
                        .ToList();
                    foreach (var font in pft)
                        AddFont(font, fontFile);
                }
                catch (Exception ex)
                {
                    // A file that fails to load is logged and skipped without stopping the scan.
                    LoggingHelper.LogManager.Instance.Resolve<Microsoft.Extensions.Logging.ILogger>()
                        .LogInformation(ex,
                            $"{DalveDex.Resources.Read}{fontFile}");
                }
        }
        finally
        {
            // Only the names and paths are kept after scanning, not the loaded families.
            privateFontCollection.Dispose();
        }
    }

    /// <summary>
    ///     根据字型名称搜索字体文件名
    /// </summary>
    public static string Search(string fontName)
    {
        // The name is first tried exactly as given, which is a case-sensitive match against the
        // keys.
        var fileName = TryParse(fontName);
        if (fileName is not null)
            return fileName;

        // 按字体族名称再次查找
        try
        {
            // GDI+ resolves the name to a family, and that family's own Name is tried. A name GDI+
            // cannot resolve throws here and yields null.
            fileName = TryParse(new FontFamily(fontName).Name);
        }
        catch (Exception)
        {
            fileName = null;
        }

        return fileName;
    }

    /// <summary>
    ///     Get font file name by font name (custom font)
    /// </summary>
    private static string TryParse(string fontName)
    {
        // A null name returns early, because the dictionary lookup would throw on a null key.
        if (fontName is null)
            return null;
        if (Fonts.TryGetValue(fontName, out var name))
            return name;
        return null;
    }

    /// <summary>
    ///     Get all font names available
    /// </summary>
    public static IEnumerable<string> GetFontNames()
    {
        // Returns the keys in ascending order under the default string comparer, the same order
        // the SortedDictionary already keeps.
        return Fonts.Keys.OrderBy(s => s);
    }
}
