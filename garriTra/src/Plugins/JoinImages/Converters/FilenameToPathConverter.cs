/*
 * Turns a file name bound from the UI into a full path under the root folder given as the
 * converter parameter. It yields null when the value is not a string, the folder is missing or the
 * combined file does not exist, and both directions return the same path.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using Bitmap = System.Drawing.Bitmap;

namespace garriTra.Plugins.JoinImages.Converters;

[ValueConversion(typeof(string), typeof(string))]
public class FilenameToPathConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is not string filename)
        {
            return null;
        }

        return ToAbsolutePath(filename, parameter as string);
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is not string filename)
        {
            return null;
        }

        return ToAbsolutePath(filename, parameter as string);
    }

    public static string? ToAbsolutePath(string filename, string? rootFolder)
    {
        // A null parameter fails Directory.Exists, so it returns null here and never reaches
        // Path.Combine.
        if (string.IsNullOrEmpty(filename) || !Directory.Exists(rootFolder))
        {
            return null;
        }

        // Path.Combine returns the file name alone when it is already rooted, so an absolute name
        // is checked as given.
        var path = Path.Combine(rootFolder, filename);

        if (!File.Exists(path))
        {
            return null;
        }

        return path;
    }
}
