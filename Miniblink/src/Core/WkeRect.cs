using System.Runtime.InteropServices;

namespace Miniblink.Core
{
    /// <summary>
    /// The engine's rectangle: a corner and a size, not two edges as in WinRect.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WkeRect
    {
        public int X;

        public int Y;

        public int W;

        public int H;
    }
}
