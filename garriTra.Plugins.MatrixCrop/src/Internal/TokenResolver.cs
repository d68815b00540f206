/*
 * Turns metadata tokens into runtime type and field handles by looking them up in the first module
 * of this assembly.
 */
using System;
using System.Resources;
using System.Runtime.CompilerServices;

namespace garriTra.Plugins.MatrixCrop.Internal
{
	internal class TokenResolver
	{
		/// <summary>
		/// Captured once at class initialization and shared by both resolve methods.
		/// </summary>
		internal static ModuleHandle moduleHandle = typeof(TokenResolver).Assembly.GetModules()[0].ModuleHandle;
		
		internal static RuntimeTypeHandle ResolveTypeHandle(int token)
		{
			return moduleHandle.GetRuntimeTypeHandleFromMetadataToken(token);
		}

		internal static RuntimeFieldHandle ResolveFieldHandle(int token)
		{
			return moduleHandle.GetRuntimeFieldHandleFromMetadataToken(token);
		}
	}
}
