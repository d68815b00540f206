/*
 * Declares the part of PowerPoint's slide range COM interface that this library calls: the range's
 * Master and its ThemeColorScheme, each fetched by dispatch id and marshaled as an interface
 * pointer, while IEnumerable walks the slides.
 */
using System.Runtime.InteropServices;
using System.Collections;

#pragma warning disable 1591

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, GuidAttribute("9149346B-5A91-11CF-8700-00AA0060263B"), TypeIdentifierAttribute()]
    [System.Reflection.DefaultMember("Item")]
    public interface SlideRange : IEnumerable
    {
        [DispId(2023)]
        Master Master
        {
            [DispId(2023)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(2036)]
        Microsoft.Office.Core.ThemeColorScheme ThemeColorScheme
        {
            [DispId(2036)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

    }
}


#pragma warning restore 1591
