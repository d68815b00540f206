/*
 * Finds a loaded type from a string of the form assembly,TypeName by searching the assemblies
 * loaded in the current AppDomain.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace garriTra.Models.Helpers
{
    public static class TypeHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Type GetTypeFromString(string typeString)
        {
            if (typeString == null)
                return null;

            //在Object转换中 使用GetType(string) 由于System 下没有用户自定义的类 需要搜索程序域中所有程序集内的类型
            var commaIndex = typeString.LastIndexOf(",", StringComparison.Ordinal);
            // The split is at the last comma. For garriTra.Models,ItemModel, assemblies whose full
            // name contains garriTra.Models are searched for a type whose Name is ItemModel, and
            // the first match wins. A space after the comma prevents a match. A string without a
            // comma throws here.
            var assemblyName = typeString.Substring(0, commaIndex);
            var typeName = typeString.Substring(commaIndex + 1);

            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(assembly => assembly.FullName.Contains(assemblyName))
                .SelectMany(assembly => assembly.GetTypes())
                .FirstOrDefault(t => t.Name == typeName);
        }
    }
}
