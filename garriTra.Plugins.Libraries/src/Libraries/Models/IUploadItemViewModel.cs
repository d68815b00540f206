/*
 * Upload view for one content kind, with its parent uploads dialog, the id of the chosen space,
 * and an asynchronous Reload.
 */
using System.Threading.Tasks;
using garriTra.Plugins.Libraries.ViewModels;
using garriTra.Theme.Extensions.Models;

namespace garriTra.Plugins.Libraries.Models
{
    public interface IUploadItemViewModel : ILibraryBaseViewModel, ISupportParentViewModel<IUploadsViewModel>
    {
        string SelectedSpaceId { get; set; }
        Task Reload();
    }
}
