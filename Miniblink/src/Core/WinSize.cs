/*
 * Pair of ints laid out in declared order, Cx then Cy, for passing sizes to native code.
 */
using System.Runtime.InteropServices;

namespace Miniblink.Core
{
    [StructLayout(LayoutKind.Sequential)]
    public struct WinSize
    {
        public int Cx;

        public int Cy;

        public WinSize(int cx, int cy)
        {
            Cx = cx;
            Cy = cy;
        }
    }
}
