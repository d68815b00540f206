using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    //
    // Summary:
    //     Specifics which command to use to align the shapes in the specified shape range.
    [TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoAlignCmd")]
    public enum MsoAlignCmd
    {
        //
        // Summary:
        //     Lefts.
        msoAlignLefts = 0,
        //
        // Summary:
        //     Centers.
        msoAlignCenters = 1,
        //
        // Summary:
        //     Rights.
        msoAlignRights = 2,
        //
        // Summary:
        //     Tops.
        msoAlignTops = 3,
        //
        // Summary:
        //     Middles.
        msoAlignMiddles = 4,
        //
        // Summary:
        //     Bottoms.
        msoAlignBottoms = 5
    }
}
