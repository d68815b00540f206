/*
 * Declares the slide height and width of PowerPoint's PageSetup COM interface as a local type. The
 * GUID and TypeIdentifier let it stand for that interface, and both values are floats with a
 * getter and a setter.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport]
    [Guid("91493466-5A91-11CF-8700-00AA0060263B")]
    [TypeIdentifier]
    public interface PageSetup
    {
        [DispId(2004)]
        float SlideHeight
        {
            [DispId(2004)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(2004)]
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [DispId(2005)]
        float SlideWidth
        {
            [DispId(2005)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(2005)]
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }
    }
}
