/*
 * Sets up the base upload manager for diagram content, with eighteen items per page and no other
 * behaviour of its own.
 */
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Models;

namespace garriTra.Plugins.Libraries.ViewModels.Upload.Managers
{
    public class DiagramUploadManagerViewModel : UploadManagerViewModel
    {
        public DiagramUploadManagerViewModel() : base(ContentKind.Diagram)
        {
            PageSize = 18;
        }
    }
}
