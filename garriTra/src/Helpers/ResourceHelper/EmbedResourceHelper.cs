/*
 * Reads an embedded manifest resource of the given assembly into a string, and throws when no
 * resource has that name.
 */
using System;
using System.IO;
using System.Reflection;

namespace garriTra.Helpers.ResourceHelper;

public static class EmbedResourceHelper {
    public static string GetResourceText(Assembly assembly, string resourceName) {
        using StreamReader reader = new(assembly.GetManifestResourceStream(resourceName)
                                     ?? throw new NullReferenceException($"{resourceName} not found"));
        return reader.ReadToEnd();
    }
}
