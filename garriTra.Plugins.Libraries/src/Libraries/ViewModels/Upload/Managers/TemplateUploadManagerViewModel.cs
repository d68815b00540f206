/*
 * Sets up the base upload manager for template content, with eighteen items per page and nothing
 * else added.
 */
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Models;

namespace garriTra.Plugins.Libraries.ViewModels.Upload.Managers
{
    public class TemplateUploadManagerViewModel : UploadManagerViewModel
    {
        public TemplateUploadManagerViewModel() : base(ContentKind.Template)
        {
            PageSize = 18;
        }
    }
}
