/*
 * Locates an assembly by its display name, probing the add-in folder and then its architecture
 * subfolder before trying to load the name directly; a null result means it wasn't found.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace garriTra.Core
{
    public static class AssemblyResolveHelper
    {
        public static Assembly Resolve(string assemblyName)
        {
            var shortName = assemblyName.Split(',')[0];
            if (shortName.EndsWith(".resources"))
            {
                return null;
            }
            var fileName = $"{shortName}.dll";
            var enginePath = ProductPaths.AppDomainFolder;
            var seekPath = new[]
            {
                enginePath,
                Path.Combine(enginePath, ProductPaths.AppDomainArchName),
            }.Select(folder => Path.Combine(folder, fileName)).FirstOrDefault(File.Exists);
            if (seekPath != null)
            {
                return Assembly.LoadFrom(seekPath);
            }
            try
            {
                return Assembly.LoadFrom(assemblyName);
            }
            catch { }
            return null;
        }
    }
}
