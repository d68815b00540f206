/*
 * Embedded COM interop declaration of the Office Core colour format, exposing only its RGB
 * integer, which is the default member at dispatch id 0.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Microsoft.Office.Core
{
	[ComImport]
	[TypeIdentifier]
	[DefaultMember("RGB")]
	[Guid("000C0312-0000-0000-C000-000000000046")]
	public interface ColorFormat : _IMsoDispObj
	{
		[DispId(0)]
		int RGB
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[param: In]
			set;
		}
	}
}
