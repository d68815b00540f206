using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
  // Occurs when a window is activated.
  [TypeIdentifier("91493440-5a91-11cf-8700-00aa0060263b", "Microsoft.Office.Interop.PowerPoint.EApplication_WindowActivateEventHandler")]
  public delegate void EApplication_WindowActivateEventHandler([MarshalAs(UnmanagedType.Interface), In] Presentation Pres, [MarshalAs(UnmanagedType.Interface), In] DocumentWindow Wn);
}
