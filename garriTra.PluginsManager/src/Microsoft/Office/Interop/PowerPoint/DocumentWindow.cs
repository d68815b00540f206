using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
  // Represents a document window in PowerPoint.  This object is similar to a Microsoft
  // Word window and provides access to those properties of a window that you would
  // want to manage programmatically.
  [ComImport]
  [DefaultMember("Caption")]
  [TypeIdentifier]
  [Guid("91493457-5A91-11CF-8700-00AA0060263B")]
  public interface DocumentWindow
  {
    /// PpWindowState can be one of these PpWindowState constants.
    /// ppWindowMaximized.----------3
    /// ppWindowMinimized.----------2
    /// ppWindowNormal.--------------1
    [DispId(2009)]
    PpWindowState WindowState { [DispId(2009), MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(2009)] [param: In] set; }

    /// <summary>
    /// Dispatch id 0 makes Caption the default member, matching the DefaultMember attribute on the
    /// interface; changing either id breaks late-bound calls into PowerPoint.
    /// </summary>
    [DispId(0)]
    string Caption { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    /// <summary>
    /// Dispatch ids must match PowerPoint's type library exactly, because calls are routed by id,
    /// not by name.
    /// </summary>
    [DispId(2015)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    void Activate();
  }
}
