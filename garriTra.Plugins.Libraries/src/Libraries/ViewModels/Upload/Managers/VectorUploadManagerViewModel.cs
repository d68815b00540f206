/*
 * Sets up the base upload manager for vector content, with eighteen items per page and nothing
 * else added.
 */
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Models;

namespace garriTra.Plugins.Libraries.ViewModels.Upload.Managers
{
    public class VectorUploadManagerViewModel : UploadManagerViewModel
    {
        public VectorUploadManagerViewModel() : base(ContentKind.Vector)
        {
            PageSize = 18;
        }
    }
}
