/*
 * Embedded COM interop view of a theme colour scheme; Colors, its default member, returns the
 * ThemeColor at a given scheme position.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Microsoft.Office.Core
{
	[ComImport]
	[TypeIdentifier]
	[DefaultMember("Colors")]
	[Guid("000C03A2-0000-0000-C000-000000000046")]
	public interface ThemeColorScheme : _IMsoDispObj, IEnumerable
	{
		[DispId(0)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		ThemeColor Colors([In] MsoThemeColorSchemeIndex Index);
	}
}
