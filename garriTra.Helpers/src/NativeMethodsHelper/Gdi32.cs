using System;
using System.Runtime.InteropServices;

namespace garriTra.Helpers.NativeMethodsHelper
{
    /// <summary>
    /// gdi32.dll
    /// </summary>
    public static class Gdi32
    {
        /// <summary>
        /// 获取像素
        /// </summary>
        /// <param name="hdc"></param>
        /// <param name="nXPos"></param>
        /// <param name="nYPos"></param>
        /// <returns></returns>
        [DllImport("gdi32.dll")]
        public static extern uint GetPixel(
            IntPtr hdc,   // handle to DC
            int nXPos,  // x-coordinate of pixel
            int nYPos   // y-coordinate of pixel
            );

        // Required structure definition...
        /// <summary>
        /// The second parameter to the GetObject function retrieves 
        /// information about the specified graphics object.  For 
        /// bitmaps, pass a BITMAP structure.
        /// </summary>
        /// <remarks>[StructLayout(LayoutKind.Sequential)]: The members 
        /// of the class are laid out sequentially, in the order in 
        /// which they appear in the class.
        /// </remarks>
        public struct Bitmap
        {
            /// <summary>
            /// No documentation provided at MSDN for this program.
            /// </summary>
            public int bmType;
            /// <summary>
            /// No documentation provided at MSDN for this program.
            /// </summary>
            public int bmWidth;
            /// <summary>
            /// No documentation provided at MSDN for this program.
            /// </summary>
            public int bmHeight;
            /// <summary>
            /// No documentation provided at MSDN for this program.
            /// </summary>
            public int bmWidthBytes;
            /// <summary>
            /// No documentation provided at MSDN for this program.
            /// </summary>
            public Int16 bmPlanes;
            /// <summary>
            /// No documentation provided at MSDN for this program.
            /// </summary>
            public Int16 bmBitsPixel;
            /// <summary>
            /// No documentation provided at MSDN for this program.
            /// </summary>
            public IntPtr bmBits;
        }

        /// <summary>
        /// No documentation provided at MSDN for this program.
        /// </summary>
        /// <param name="hObject"></param>
        /// <param name="nCount"></param>
        /// <param name="lpObject"></param>
        /// <returns></returns>
        [DllImport("gdi32.dll", EntryPoint = "GetObjectW")]
        public static extern int GetObject(
            IntPtr hObject,
            int nCount,
            ref Bitmap lpObject
        );
    }
}
