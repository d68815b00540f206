// Stand-in for stdole (OLE Automation types shipped with the Office interop assemblies): the picture
// interface that ribbon image callbacks hand back.
namespace stdole
{
    public interface IPictureDisp
    {
        int Handle { get; }
        int hPal { get; }
        short Type { get; }
        int Width { get; }
        int Height { get; }
    }
}
