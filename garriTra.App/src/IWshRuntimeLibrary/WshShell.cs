using System.Runtime.InteropServices;

namespace IWshRuntimeLibrary
{
	/// <summary>
	/// The Windows Script Host shell object (CLSID 72C24DD5-D70A-438B-8A42-98424B88AFB8), called
	/// through IDispatch by DispId; only CreateShortcut is used.
	/// </summary>
	[ComImport]
	[Guid("41904400-BE18-11D3-A28B-00104BD35090")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface WshShell
	{
		/// <summary>
		/// Opens the shortcut file (or a new one) as an IWshShortcut.
		/// </summary>
		[DispId(1002)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object CreateShortcut([In] [MarshalAs(UnmanagedType.BStr)] string PathLink);
	}
}
