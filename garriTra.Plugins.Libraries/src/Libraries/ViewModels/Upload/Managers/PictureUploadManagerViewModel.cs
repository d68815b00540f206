/*
 * Sets up the base upload manager for raster pictures, with eighteen items per page and nothing
 * else added.
 */
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Models;

namespace garriTra.Plugins.Libraries.ViewModels.Upload.Managers
{
    public class PictureUploadManagerViewModel : UploadManagerViewModel
    {
        public PictureUploadManagerViewModel() : base(ContentKind.Raster)
        {
            PageSize = 18;
        }
    }
}
