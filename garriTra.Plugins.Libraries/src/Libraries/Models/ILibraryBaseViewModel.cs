/*
 * Base contract for a library flyout: the content kind it serves, whether it is shown, and the
 * minimum application version it needs.
 */
using garriTra.Helpers;
using garriTra.Models.Session.Content;
using garriTra.Theme.Extensions.Models;

namespace garriTra.Plugins.Libraries.Models
{
    public interface ILibraryBaseViewModel : IMetroFuncFlyoutModel
    {
        ContentKind Kind { get; }
        bool Visible { get; set; }
        ApplicationHelper.Version MinVersion { get; }
    }
}
