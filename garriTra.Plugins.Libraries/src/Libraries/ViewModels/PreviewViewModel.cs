/*
 * Exposes two commands that act on an IContent item passed as their parameter: one asks the
 * injected client to open the item's share link, the other hands the item's Id to the parent's
 * current library search. The search command does nothing until ParentViewModel has been assigned.
 */
using System.Threading.Tasks;
using garriTra.Plugins.Libraries.Models;
using garriTra.Models.Session;
using garriTra.Models.Session.Content;
using garriTra.Theme.Extensions.Models;
using MvvmCross.Commands;
using MvvmCross.Core;

namespace garriTra.Plugins.Libraries.ViewModels
{
    public class PreviewViewModel :
        MetroDialogModel,
        ISupportParentViewModel<ILibrariesViewModel>
    {
        private readonly IClient _client;

        public PreviewViewModel(IClient client)
        {
            _client = client;
        }

        private IMvxCommand _openShareLinkCommand;
        /// <summary>
        /// Built on first access and cached in the field, so every binding gets the same command
        /// instance.
        /// </summary>
        public IMvxCommand OpenShareLinkCommand => _openShareLinkCommand
            ?? (_openShareLinkCommand =
                new MvxAsyncCommand<IContent>(async e =>
                {
                    await _client.OpenUrl(e.ShareLink);
                }));

        private IMvxCommand _searchRelatedResourcesCommand;
        public IMvxCommand SearchRelatedResourcesCommand => _searchRelatedResourcesCommand
            ?? (_searchRelatedResourcesCommand =
                new MvxAsyncCommand<IContent>(e =>
                {
                    // The pattern match skips the search when the parent is null, or when its
                    // current library is null or not a LibraryViewModel.
                    if (ParentViewModel?.CurrentLibrary is LibraryViewModel parent)
                    {
                        parent.SetKeywordsThenSearchCommand.Execute(e.Id);
                    }
                    // The work runs synchronously, so a completed task fits the async command's
                    // delegate.
                    return Task.CompletedTask;
                }));

        private ILibrariesViewModel _parentViewModel;
        public ILibrariesViewModel ParentViewModel
        {
            get => _parentViewModel;
            // SetProperty raises change notification only when the new value differs from the
            // stored one.
            set => SetProperty(ref _parentViewModel, value);
        }

    }
}
