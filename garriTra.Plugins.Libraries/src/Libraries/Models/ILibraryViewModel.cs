/*
 * Contract for one library's view model, linked to its parent libraries dialog through
 * ISupportParentViewModel. It adds to the base flyout data an icon, layout and load-more flags,
 * filter and tag models, edit, upload, search and favorite commands, and a paged content list with
 * commands to move by page, line or item.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Media;
using garriTra.Models.Session.Content;
using garriTra.Theme.Extensions.Models;
using MvvmCross.Commands;

namespace garriTra.Plugins.Libraries.Models
{
    public interface ILibraryViewModel : ILibraryBaseViewModel, ISupportParentViewModel<ILibrariesViewModel>
    {
        Geometry Icon { get; }
        
        /// <summary>
        /// Also declared on ILibrariesViewModel; this one is a separate property held by each
        /// library.
        /// </summary>
        bool IsLargeLayout { get; set; }

        // LoadMore
        bool IsLoadingMoreVisible { get; set; }
        bool IsNoMoreVisible { get; set; }
        bool IsUploadVisible { get; set; }

        // Filter
        ContentFiltersModel Filters { get; set; }
        ContentTagsModel Tags { get; set; }
        IMvxCommand ResetFiltersCommand { get; }

        // Actions
        bool IsEditable { get; set; }
        bool IsPagination { get; set; }
        IMvxCommand EditCommand { get; }
        IMvxCommand UploadCommand { get; }
        IMvxCommand SearchCommand { get; }
        IMvxCommand<IContent> UpdateFavoriteStateCommand { get; }

        // Content
        ObservableCollection<object> Contents { get; }
        INoMoreContent NoMoreContent { get; }
        int PageIndex { get; set; }
        int PageCount { get; }
        IMvxCommand NavigateToFirstPageCommand { get; }
        IMvxCommand NavigateToLastPageCommand { get; }
        IMvxCommand NavigateToPreviousPageCommand { get; }
        IMvxCommand NavigateToNextPageCommand { get; }
        IMvxCommand NavigateToPreviousLineCommand { get; }
        IMvxCommand NavigateToNextLineCommand { get; }
        IMvxCommand NavigateToPreviousItemCommand { get; }
        IMvxCommand NavigateToNextItemCommand { get; }
        void Reset();
        Task RefreshItems(bool reset);
    }
}
