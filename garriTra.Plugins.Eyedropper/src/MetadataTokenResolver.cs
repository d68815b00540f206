/*
 * Turns integer metadata tokens into runtime type and field handles by resolving each one against
 * the first module of the assembly containing this class.
 */
using System;

namespace garriTra.Plugins.Eyedropper
{
    internal class MetadataTokenResolver
	{
		/// <summary>
		/// Set once when the class is initialized, and shared by both resolvers.
		/// </summary>
		internal static ModuleHandle PluginModuleHandle = typeof(MetadataTokenResolver).Assembly.GetModules()[0].ModuleHandle;
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static System.RuntimeTypeHandle ResolveTypeHandle(int token)

		{
			return PluginModuleHandle.GetRuntimeTypeHandleFromMetadataToken(token);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static RuntimeFieldHandle ResolveFieldHandle(int token)

		{
			// Field tokens resolve only within this module.
			return PluginModuleHandle.GetRuntimeFieldHandleFromMetadataToken(token);
		}
	}
}
