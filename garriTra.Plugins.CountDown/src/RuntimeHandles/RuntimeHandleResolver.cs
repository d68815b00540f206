/*
 * Resolves integer metadata tokens into runtime type and field handles, always against the first
 * module of the assembly declaring this class.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

namespace RuntimeHandles
{
	internal class RuntimeHandleResolver
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RuntimeTypeHandle GetTypeHandle(int token)
		{
			// The token must name a type in CurrentModule; ModuleHandle throws otherwise.
			return CurrentModule.GetRuntimeTypeHandleFromMetadataToken(token);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RuntimeFieldHandle GetFieldHandle(int token)
		{
			return CurrentModule.GetRuntimeFieldHandleFromMetadataToken(token);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RuntimeHandleResolver()
		{
		}

		/// <summary>
		/// The first module returned is used, so tokens from any other module cannot be resolved
		/// here.
		/// </summary>
		internal static ModuleHandle CurrentModule = typeof(RuntimeHandleResolver).Assembly.GetModules()[0].ModuleHandle;
	}
}
