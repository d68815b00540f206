using garriTra.Plugins.Libraries.Models;
using garriTra.Plugins.Libraries.Properties;

namespace garriTra.Plugins.Libraries.ViewModels.Upload
{
    /// <summary>
    /// view model for the uploaders
    /// </summary>
    public class UploadersViewModel : UploadItemsViewModel<UploaderViewModel>
    {
        /// <inheritdoc />
        public UploadersViewModel()
            : base(UploadItemsKind.Uploader)
        {
            // Only the header differs between these two view models; the kind passed to the base
            // selects what they list.
            Header = Resources.Uploaders_Header;
        }
    }
    
    /// <summary>
    /// view model for the upload managers
    /// </summary>
    public class UploadManagersViewModel : UploadItemsViewModel<UploadManagerViewModel>
    {
        /// <inheritdoc />
        public UploadManagersViewModel()
            : base(UploadItemsKind.UploadManager)
        {
            Header = Resources.UploadManagers_Header;
        }
    }
}
