/*
 * Sets up the upload manager for color content, passing Office2010 as its version and showing
 * twelve items on each page.
 */
using garriTra.Helpers.ApplicationHelper;
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Models;

namespace garriTra.Plugins.Libraries.ViewModels.Upload.Managers
{
    public class ColorUploadManagerViewModel : UploadManagerViewModel
    {
        public ColorUploadManagerViewModel() : base(ContentKind.Color, Version.Office2010)
        {
            PageSize = 12;
        }
    }
}
