using System;
using System.IO;

namespace garriTra.Plugins.FileAnalytics.Helpers;

/// <summary>
/// File checks of the analysed presentation.
/// </summary>
public static class FileHelper
{
    /// <summary>
    /// A path that is no local file (a web address or a network share) is remote.
    /// </summary>
    public static bool IsRemotePath(string path)
    {
        return !Uri.TryCreate(path, UriKind.Absolute, out var uri) || !uri.IsFile || uri.IsUnc;
    }

    public static void RemoveReadOnly(string path)
    {
        var attributes = File.GetAttributes(path);
        if ((attributes & FileAttributes.ReadOnly) != 0)
            File.SetAttributes(path, attributes & ~FileAttributes.ReadOnly);
    }
}
