/*
 * Reads ribbon assets from an assembly: a bitmap from a ResourceManager by name, and the text of
 * an embedded manifest resource matched without regard to case. Both return null instead of
 * throwing when the resource is missing or is not of the expected kind.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;

namespace garriTra.Helpers.RibbonHelper
{
    public static class RibbonResourceHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Bitmap GetResourceIcon(ResourceManager resource, string imageName)
        {
            // The `as` cast yields null for a missing resource and for one that is not a Bitmap.
            return resource.GetObject(imageName) as Bitmap;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetResourceText(Assembly assembly, string resourceName)
        {
            var resourceNames = assembly.GetManifestResourceNames();
            // The exact stored name is found first with an ordinal case-insensitive match, and the
            // first matching name wins.
            var name = resourceNames.FirstOrDefault(s => string.Compare(resourceName, s, StringComparison.OrdinalIgnoreCase) == 0);
            if (name != null)
            {
                using (var stream = assembly.GetManifestResourceStream(name))
                {
                    if (stream != null)
                    {
                        // StreamReader defaults to UTF-8 and honours a byte-order mark if the
                        // resource has one.
                        using (var reader = new StreamReader(stream))
                        {
                            return reader.ReadToEnd();
                        }
                    }
                }
            }

            return null;
        }

    }
}
