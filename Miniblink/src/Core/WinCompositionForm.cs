using System.Runtime.InteropServices;

namespace Miniblink.Core
{
    /// <summary>
    /// Win32 COMPOSITIONFORM: where the input method draws its composition window.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WinCompositionForm
    {
        public int Style;

        public WinPoint CurrentPos;

        public WinRect Area;
    }
}
