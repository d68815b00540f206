using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    //
    // Summary:
    //     The delegate type for the Microsoft.Office.Interop.PowerPoint.Application.WindowSelectionChange
    //     event.
    //
    // Parameters:
    //   Sel:
    //     Required. A Microsoft.Office.Interop.PowerPoint.Selection object that represents
    //     the selection that's described.
    [TypeIdentifier("91493440-5a91-11cf-8700-00aa0060263b", "Microsoft.Office.Interop.PowerPoint.EApplication_WindowSelectionChangeEventHandler")]
    public delegate void EApplication_WindowSelectionChangeEventHandler([In][MarshalAs(UnmanagedType.Interface)] Selection Sel);
}
