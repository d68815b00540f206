// Stand-in for ControlzEx.Standard: the library's Win32 helpers; this tree only opens the namespace.
namespace ControlzEx.Standard
{
    internal static class NativeMethods
    {
    }
}
