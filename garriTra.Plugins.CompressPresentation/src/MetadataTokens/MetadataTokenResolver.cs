/*
 * Turns integer metadata tokens into runtime type and field handles, reading each token against
 * the first module of the assembly that contains this class.
 */
namespace MetadataTokens
{
    using System;
    using System.Runtime.CompilerServices;
    internal class MetadataTokenResolver
    {
        /// <summary>
        /// Set once when the class is initialized, so every token passed below must belong to this
        /// module's metadata.
        /// </summary>
        internal static ModuleHandle Module = typeof(MetadataTokenResolver).Assembly.GetModules()[0].ModuleHandle;
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static RuntimeTypeHandle ResolveTypeHandle(int token)
        {
            return Module.GetRuntimeTypeHandleFromMetadataToken(token);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static RuntimeFieldHandle ResolveFieldHandle(int token)
        {
            return Module.GetRuntimeFieldHandleFromMetadataToken(token);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MetadataTokenResolver()
        {
        }
    }
}
