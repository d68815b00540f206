/*
 * Uploads dialog model: an observable list of upload spaces with a selection, and a list of upload
 * items models with a selection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Models;
using garriTra.Theme.Extensions.Models;
using MvvmCross.Commands;

namespace garriTra.Plugins.Libraries.ViewModels {
    public interface IUploadsViewModel : IMetroDialogModel {
        ObservableCollection<IUploadSpace> Spaces { get; }
        IUploadSpace SelectedSpace { get; set; }

        List<IUploadItemsViewModel> UploadItemsList { get; }
        IUploadItemsViewModel SelectedUploadItems { get; set; }

        /// <summary>
        /// Takes a required kind, unlike the nullable optional one on
        /// IUploadItemsViewModel.Navigate.
        /// </summary>
        Task Navigate(ContentKind type);
    }
}
