/*
 * Declares the COM-imported PowerPoint shape range with just the members the icon view model
 * calls: Copy, Count and Align.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    [Guid("9149347A-5A91-11CF-8700-00AA0060263B")]
    [TypeIdentifier]
    [DefaultMember("Item")]
    [ComImport]
    public interface ShapeRange : IEnumerable
    {
        [DispId(2010)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Copy();

        [DispId(9)]
        int Count
        {
            [DispId(9)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// Align pairs one MsoAlignCmd value with an MsoTriState; the view model passes msoTrue to
        /// align against the slide.
        /// </summary>
        [DispId(2018)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Align([In] Microsoft.Office.Core.MsoAlignCmd AlignCmd, [In] Microsoft.Office.Core.MsoTriState RelativeTo);
    }
}
