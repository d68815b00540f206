/*
 * Local COM declaration of PowerPoint's _Slide interface, holding the slide ID and the Export
 * method. Export takes a file name, a filter name, and an optional scale width and height that
 * default to 0.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport]
    [Guid("9149346A-5A91-11CF-8700-00AA0060263B")]
    [TypeIdentifier]
    public interface _Slide
    {
        [DispId(2009)]
        int SlideID
        {
            [DispId(2009)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(2025)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Export([In] [MarshalAs(UnmanagedType.BStr)] string FileName,
            [In] [MarshalAs(UnmanagedType.BStr)] string FilterName, [In] int ScaleWidth = 0,
            [In] int ScaleHeight = 0);
    }
}
