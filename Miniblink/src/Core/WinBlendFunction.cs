using System.Runtime.InteropServices;

namespace Miniblink.Core
{
    /// <summary>
    /// Win32 BLENDFUNCTION: four bytes in this order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WinBlendFunction
    {
        public byte BlendOp;

        public byte BlendFlags;

        public byte SourceConstantAlpha;

        public byte AlphaFormat;
    }
}
