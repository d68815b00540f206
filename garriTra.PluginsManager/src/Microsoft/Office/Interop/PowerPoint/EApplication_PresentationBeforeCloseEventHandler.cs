using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
  // Occurs before a presentation closes.
  [TypeIdentifier("91493440-5a91-11cf-8700-00aa0060263b", "Microsoft.Office.Interop.PowerPoint.EApplication_PresentationBeforeCloseEventHandler")]
  public delegate void EApplication_PresentationBeforeCloseEventHandler([In, MarshalAs(UnmanagedType.Interface)] Presentation Pres, [In, Out] ref bool Cancel);
}
