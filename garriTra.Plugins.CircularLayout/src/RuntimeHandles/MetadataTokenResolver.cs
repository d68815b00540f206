/*
 * Turns integer metadata tokens into runtime type and field handles, reading each against the
 * first module of the assembly that contains this class.
 */
using System;
using System.Runtime.CompilerServices;
namespace RuntimeHandles
{
	internal class MetadataTokenResolver
	{
		/// <summary>
		/// Set once when the type initializes; both lookups below read tokens against this module's
		/// metadata tables only.
		/// </summary>
		internal static ModuleHandle OwnModuleHandle = typeof(MetadataTokenResolver).Assembly.GetModules()[0].ModuleHandle;
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RuntimeTypeHandle GetTypeHandle(int token)
		{
			return OwnModuleHandle.GetRuntimeTypeHandleFromMetadataToken(token);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RuntimeFieldHandle GetFieldHandle(int token)
		{
			return OwnModuleHandle.GetRuntimeFieldHandleFromMetadataToken(token);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public MetadataTokenResolver()
		{
		}
	}
}
