/*
 * Maps a bare watermark file name to a full path under a root folder, which is passed as the
 * binding parameter. It returns null unless both that folder and the combined file exist on disk.
 * Both binding directions run the same lookup, and the static helper is also called directly by
 * the image watermark settings.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using garriTra.Core;

namespace garriTra.Plugins.JoinImages.Converters
{
    [ValueConversion(typeof(String), typeof(String))]
    public class FilenameToPathConverter : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // Non-string values, including null, produce null instead of throwing.
            var filename = value as String;
            if (filename == null)
            {
                return null;

            }
            return ToAbsolutePath(filename, parameter as String);
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            var filename = value as String;
            if (filename == null)
            {
                return null;
            }
            return ToAbsolutePath(filename, parameter as String);
        }

        public static String ToAbsolutePath(String filename, String rootFolder)
        {
            // Null or whitespace names, and a null or missing root folder, return null before any
            // path is built.
            if (String.IsNullOrWhiteSpace(filename) || !System.IO.Directory.Exists(rootFolder))
            {
                return null;
            }

            var path = System.IO.Path.Combine(rootFolder, filename);
            if (!System.IO.File.Exists(path))
            {
                return null;
            }
            return path;
        }
    }
}
