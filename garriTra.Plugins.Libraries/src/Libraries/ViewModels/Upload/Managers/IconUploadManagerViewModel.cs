/*
 * Sets up the base upload manager for icon content, with forty-two items per page instead of
 * eighteen.
 */
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Models;

namespace garriTra.Plugins.Libraries.ViewModels.Upload.Managers
{
    public class IconUploadManagerViewModel : UploadManagerViewModel
    {
        public IconUploadManagerViewModel() : base(ContentKind.Icon)
        {
            PageSize = 42;
        }
    }
}
