/*
 * Maps integer metadata tokens to runtime type and field handles, resolving each one against a
 * module handle taken once from the first module of the assembly that defines this class.
 */
using System;
using System.Runtime.CompilerServices;

namespace MetadataTokens
{
    internal class TokenResolver
    {
        /// <summary>
        /// Set in the static initializer, so every lookup shares this one handle.
        /// </summary>
        internal static ModuleHandle moduleHandle = typeof(TokenResolver).Assembly.GetModules()[0].ModuleHandle;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static RuntimeTypeHandle ResolveTypeHandle(int token)
        {
            return moduleHandle.GetRuntimeTypeHandleFromMetadataToken(token);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static RuntimeFieldHandle ResolveFieldHandle(int token)
        {
            return moduleHandle.GetRuntimeFieldHandleFromMetadataToken(token);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TokenResolver()
        {
        }
    }
}
