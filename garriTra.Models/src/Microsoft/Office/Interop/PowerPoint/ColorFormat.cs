/*
 * Embedded COM interop declaration of PowerPoint's colour format, exposing only its RGB integer as
 * the default member at dispatch id 0.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Microsoft.Office.Interop.PowerPoint
{
	[ComImport]
	[TypeIdentifier]
	[DefaultMember("RGB")]
	[Guid("91493452-5A91-11CF-8700-00AA0060263B")]
	public interface ColorFormat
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
