using System.Runtime.InteropServices;

namespace Miniblink.Core
{
    /// <summary>
    /// Win32 POINT.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WinPoint
    {
        /// <summary>
        /// Keep X before Y to match POINT's layout.
        /// </summary>
        public int X;

        public int Y;

        public WinPoint(int x, int y)
        {
            X = x;
            Y = y;
        }
    }
}
