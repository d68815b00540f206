/*
 * Turns metadata tokens into runtime type and field handles, resolving each token against the
 * first module of the assembly that contains this class.
 */
using System;
using System.Reflection;

namespace Metadata
{
    internal class MetadataTokenResolver
    {
        /// <summary>
        /// Read once when the type initializes, then shared by both resolve methods.
        /// </summary>
        internal static ModuleHandle Module = typeof(MetadataTokenResolver).Assembly.GetModules()[0].ModuleHandle;

        internal static RuntimeTypeHandle ResolveTypeHandle(int token)
        {
            return Module.GetRuntimeTypeHandleFromMetadataToken(token);
        }

        internal static RuntimeFieldHandle ResolveFieldHandle(int token)
        {
            return Module.GetRuntimeFieldHandleFromMetadataToken(token);
        }

        public MetadataTokenResolver()
        {
        }
    }
}
