/*
 * Sets up the base upload manager for smart diagram content, with eighteen items per page. Unlike
 * the other kinds, it also passes a version constant to the base constructor.
 */
using garriTra.Helpers;
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Models;

namespace garriTra.Plugins.Libraries.ViewModels.Upload.Managers
{
    public class SmartDiagramUploadManagerViewModel : UploadManagerViewModel
    {
        public SmartDiagramUploadManagerViewModel() : base(ContentKind.SmartDiagram, ApplicationHelper.Version.AOI_2_3_B_5_M_3)
        {
            PageSize = 18;
        }
    }
}
