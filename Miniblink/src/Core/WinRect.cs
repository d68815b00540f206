/*
 * Rectangle of four ints for native calls; sequential layout keeps Left, Top, Right and Bottom in
 * memory in the order declared.
 */
using System.Runtime.InteropServices;

namespace Miniblink.Core
{
    [StructLayout(LayoutKind.Sequential)]
    public struct WinRect
    {
        public int Left;

        public int Top;

        public int Right;

        public int Bottom;

        public WinRect(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }
}
