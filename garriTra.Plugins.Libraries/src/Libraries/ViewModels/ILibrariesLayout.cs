/*
 * A libraries layout reports its kind and a thumbnail image, and can be shown, optionally for one
 * content kind, or closed asynchronously.
 */
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using garriTra.Models.Session.Content;

namespace garriTra.Plugins.Libraries.ViewModels {
    public interface ILibrariesLayout {
        LibrariesLayoutKind LayoutKind { get; }
        BitmapSource LayoutThumbnail { get; }

        Task Show(ContentKind? contentKind);
        Task Close();
    }
}
