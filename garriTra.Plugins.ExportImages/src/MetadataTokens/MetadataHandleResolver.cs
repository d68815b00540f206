/*
 * Resolves integer metadata tokens into runtime type and field handles for the module that holds
 * this class, caching that module's handle once in the static constructor so each lookup is one
 * call.
 */
namespace MetadataTokens
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.Versioning;
    using System.Security.Cryptography;
    using System.Security.Permissions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Interop;
    using System.Windows.Media.Animation;

    internal class MetadataHandleResolver
    {
        internal static ModuleHandle moduleHandle;

        static MetadataHandleResolver()
        {
            // Index 0 takes the assembly's first module, so tokens are read against that module's
            // metadata.
            moduleHandle = typeof(MetadataHandleResolver).Assembly.GetModules()[0].ModuleHandle;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MetadataHandleResolver()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static RuntimeTypeHandle ResolveTypeHandle(int token)
        {
            // The token must name a type in that module; otherwise the runtime throws.
            return moduleHandle.GetRuntimeTypeHandleFromMetadataToken(token);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static RuntimeFieldHandle ResolveFieldHandle(int token)
        {
            // The same rule applies here, for field tokens.
            return moduleHandle.GetRuntimeFieldHandleFromMetadataToken(token);
        }
    }
}
