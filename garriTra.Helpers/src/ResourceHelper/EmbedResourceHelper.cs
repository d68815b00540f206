/*
 * Reads an embedded resource of the given assembly as text, matching the name case-insensitively
 * against the full manifest names. It returns null when no name matches or no stream is returned.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace garriTra.Helpers.ResourceHelper
{
    public static class EmbedResourceHelper
    {
        public static string GetResourceText(
            Assembly assembly,
            string resourceName)
        {
            // When several names differ only in case, the first in manifest order wins.
            var manifestResourceName = assembly.GetManifestResourceNames()
                .FirstOrDefault(s => string.Compare(resourceName, s, StringComparison.OrdinalIgnoreCase) == 0);

            if (manifestResourceName != null)
            {
                var stream = assembly.GetManifestResourceStream(manifestResourceName);

                if (stream != null)
                {
                    using (var streamReader = new StreamReader(stream))
                    {
                        return streamReader.ReadToEnd();
                    }
                }
            }

            return null;
        }
    }
}
