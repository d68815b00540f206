// Stand-in for AddinExpress.MSO.2005 (Add-in Express): finding a COM class by its ProgId, in place of the registry.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace AddinExpress.MSO
{
    /// <summary>
    /// Finds the class registered under a ProgId. There is no COM registry here, so the classes
    /// are looked up by their <see cref="ProgIdAttribute"/>.
    /// </summary>
    internal static class ProgIds
    {
        /// <summary>
        /// The public, creatable class deriving from <paramref name="baseType"/> whose ProgId is
        /// <paramref name="progId"/>, in <paramref name="assemblies"/> or, when none are given, in
        /// the assemblies loaded; null when there is none.
        /// </summary>
        public static Type Find(string progId, Type baseType, params Assembly[] assemblies)
        {
            IEnumerable<Assembly> candidates = assemblies != null && assemblies.Length > 0
                ? assemblies
                : AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic);
            foreach (var assembly in candidates)
            {
                Type[] types;
                try
                {
                    types = assembly.GetExportedTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    // Types whose base cannot be loaded here are skipped; the others still count.
                    types = ex.Types.Where(t => t != null && t.IsPublic).ToArray();
                }
                catch (Exception)
                {
                    continue;
                }
                foreach (var type in types)
                {
                    if (!type.IsClass || type.IsAbstract || !baseType.IsAssignableFrom(type)
                        || type.GetConstructor(Type.EmptyTypes) == null)
                    {
                        continue;
                    }
                    var attribute = type.GetCustomAttribute<ProgIdAttribute>(false);
                    if (attribute != null && string.Equals(attribute.Value, progId, StringComparison.OrdinalIgnoreCase))
                    {
                        return type;
                    }
                }
            }
            return null;
        }
    }
}
