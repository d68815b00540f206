/*
 * COM interface over PowerPoint's collection of open presentations. Its Open method, dispatched by
 * DispId 2005, is what the theme view model uses to load a downloaded theme file.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
  [ComImport]
  [DefaultMember("Item")]
  [TypeIdentifier]
  [Guid("91493462-5A91-11CF-8700-00AA0060263B")]
  public interface Presentations : Collection
  {
    /// <summary>
    /// Omitted arguments open the file writable, under its own name, in a visible window.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [DispId(2005)]
    Presentation Open([In] [MarshalAs(UnmanagedType.BStr)] string FileName, [In] MsoTriState ReadOnly = MsoTriState.msoFalse, [In] MsoTriState Untitled = MsoTriState.msoFalse, [In] MsoTriState WithWindow = MsoTriState.msoTrue);
  }
}
