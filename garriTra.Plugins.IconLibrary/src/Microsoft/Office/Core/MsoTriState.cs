using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    //
    // Summary:
    //     Represents values consisting of tri-state logical types.
    [TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoTriState")]
    public enum MsoTriState
    {
        //
        // Summary:
        //     Specifies Yes, True, or On.
        msoTrue = -1,
        //
        // Summary:
        //     Specifies No, False, or Off.
        msoFalse = 0,
        //
        // Summary:
        //     Specifies True.
        msoCTrue = 1,
        //
        // Summary:
        //     Specifies a toggle.
        msoTriStateToggle = -3,
        //
        // Summary:
        //     Specifies a mixed state.
        msoTriStateMixed = -2
    }
}
