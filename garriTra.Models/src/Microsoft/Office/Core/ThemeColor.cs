/*
 * Embedded COM interop view of one colour in a theme scheme: its RGB integer, which can be read
 * and written, and its read-only position in the scheme.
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
	[Guid("000C03A1-0000-0000-C000-000000000046")]
	public interface ThemeColor : _IMsoDispObj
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

		/// <summary>
		/// Get-only, so the scheme position cannot be changed through this interface.
		/// </summary>
		[DispId(1610809347)]
		MsoThemeColorSchemeIndex ThemeColorSchemeIndex
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1610809347)]
			get;
		}
	}
}
