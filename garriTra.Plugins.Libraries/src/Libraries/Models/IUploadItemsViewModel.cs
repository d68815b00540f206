/*
 * Declares the two kinds of upload items model and their contract: a dialog and flyout tied to the
 * uploads dialog that can navigate to a content kind and refresh its permissions and space.
 */
using garriTra.Models.Session;
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.ViewModels;
using garriTra.Theme.Extensions.Models;
using System.Threading.Tasks;

namespace garriTra.Plugins.Libraries.Models
{
    public enum UploadItemsKind
    {
        Uploader,
        UploadManager
    }

    public interface IUploadItemsViewModel : IMetroDialogModel, IMetroFlyoutModel, ISupportParentViewModel<IUploadsViewModel>
    {
        UploadItemsKind Kind { get; }
        /// <summary>
        /// The type defaults to null, so callers may omit it; IsNavigated takes the same optional
        /// argument.
        /// </summary>
        Task Navigate(ContentKind? type = null);
        Task RefreshPermissions(IUserPermissions permissions);
        Task RefreshSpace(IUploadSpace space);
        bool IsNavigated(ContentKind? type = null);
    }
}
