using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
  // Specifies which PowerPoint state a window is in.
  [Guid("B2CD8E94-209B-4FB7-8FA1-D3F682EFBEDA")]
  [TypeIdentifier("91493440-5a91-11cf-8700-00aa0060263b", "Microsoft.Office.Interop.PowerPoint.PpWindowState")]
  public enum PpWindowState
  {
    /// <summary>
    /// Values come from PowerPoint's type library and are marshalled as plain integers, so
    /// renumbering them would misread window states.
    /// </summary>
    ppWindowNormal = 1,
    ppWindowMinimized = 2,
    ppWindowMaximized = 3
  }
}
