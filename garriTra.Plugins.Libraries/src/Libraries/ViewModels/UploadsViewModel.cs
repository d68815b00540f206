/*
 * Coordinates an upload dialog that lets the user pick an upload space and switch between two
 * upload item view models, one for uploaders and one for upload managers. The client's upload
 * spaces and permissions are fetched and pushed into every non-null item view model, and changing
 * the selected space pushes that space to each of them. Init parses the requested item kind and
 * content kind and either runs the full load or switches and navigates the current selection. A
 * user change on the client reruns the full load on the main thread while keeping the selected
 * item kind.
 */
using garriTra.Models;
using garriTra.Models.Event;
using garriTra.Models.Session;
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Models;
using garriTra.Plugins.Libraries.ViewModels.Upload;
using garriTra.Theme.Core.Controls.DialogWindows;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Extensions.Models;
using MvvmCross;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace garriTra.Plugins.Libraries.ViewModels
{
    public class UploadsViewModel : MetroDialogModel,IUploadsViewModel
    {
        #region Fields
        private readonly IClient _client;
        /// <summary>
        /// Content kind remembered from the last Init call whose type parsed; each newly selected
        /// item view model navigates to it unless it is already there.
        /// </summary>
        private ContentKind? _initType;
        private IUploadSpace _selectedSpace;
        private IUploadItemsViewModel _selectedUploadItemsKind;
        private ObservableCollection<IUploadSpace> _spaces;
        private readonly List<IUploadItemsViewModel> _uploadItemsKinds;
        #endregion

        #region CTors
        public UploadsViewModel(IClient client)
        {
            _client = client;
            var uploaders = Mvx.IoCProvider.IoCConstruct<UploadersViewModel>();
            uploaders.ParentViewModel = this;
            var uploadManagers = Mvx.IoCProvider.IoCConstruct<UploadManagersViewModel>();
            uploadManagers.ParentViewModel = this;
            // The first entry is a null placeholder, so AvailableUploadItems is the list to use
            // wherever every real item view model must be reached.
            _uploadItemsKinds = new List<IUploadItemsViewModel>
            {
                null,
                uploaders,
                uploadManagers
            };
            _spaces = new ObservableCollection<IUploadSpace>();
        }
        #endregion

        #region Properties
        private List<IUploadItemsViewModel> AvailableUploadItems =>
            UploadItemsList.Where(model => model != null).ToList();

        public ObservableCollection<IUploadSpace> Spaces
        {
            get => _spaces;
            private set => SetProperty(ref _spaces, value);
        }
       
        public IUploadSpace SelectedSpace
        {
            get => _selectedSpace;
            set
            {
                if (!SetProperty(ref _selectedSpace, value)) return;

                // Refresh failures go through the helper with this message instead of escaping the
                // property setter.
                MetroMvxViewModelHelper.Try(this, async ctrl =>
                {
                    await RefreshSpaceAsync(value);
                }, "fail to refresh upload space");
            }
        }
        public List<IUploadItemsViewModel> UploadItemsList => _uploadItemsKinds;
       
        public IUploadItemsViewModel SelectedUploadItems
        {
            get => _selectedUploadItemsKind;
            set
            {
                // Only one item view model is open at a time: the previous one is closed before
                // the new one is stored and opened.
                if(_selectedUploadItemsKind!=null) _selectedUploadItemsKind.IsOpen = false;
                SetProperty(ref _selectedUploadItemsKind, value);
                if (value == null) return;
                value.IsOpen = true;
                if (!value.IsNavigated(_initType))
                {
                    value.Navigate(_initType);
                }
                    
            }
        }
        #endregion

        #region override methode
        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            _client.UserChanged += ClientOnUserChanged;
        }
        public override async Task FinalizeViewModel()
        {
            // Unsubscribing before base finalization stops user changes from reloading a finalized
            // dialog.
            _client.UserChanged -= ClientOnUserChanged;

            await base.FinalizeViewModel();
        }

        public override async Task TrackViewModel()
        {
            if (_selectedUploadItemsKind != null) await _selectedUploadItemsKind.TrackViewModel();
        }
        #endregion

        #region Public Methode
        public async Task Navigate(ContentKind type)
        {
            if (_selectedUploadItemsKind != null)
                await _selectedUploadItemsKind.Navigate(type);
        }

        /// <summary>
        /// Blank arguments or an unknown item kind leave the dialog untouched; an unparsable
        /// content type only leaves _initType as it was.
        /// </summary>
        public async void Init(string kind, string type)
        {
            if (
                string.IsNullOrWhiteSpace(kind)
                || string.IsNullOrWhiteSpace(type)
            ) return;
            if (!Enum.TryParse(kind, true, out UploadItemsKind uploadItemsKind)) return;
            if (Enum.TryParse(type, true, out ContentKind ctype))
            {
                _initType = ctype;
            }

            // Before initialization the full load selects the kind; afterwards a different kind is
            // selected through the setter, and a matching kind just navigates.
            if (!IsInitialized)
                await InitViewModels(uploadItemsKind);
            else if (_selectedUploadItemsKind?.Kind != uploadItemsKind)
                SelectedUploadItems =
                    AvailableUploadItems.FirstOrDefault(model => model.Kind == uploadItemsKind);
            else await Navigate(ctype);

        }
        #endregion
        #region EventMethode
        private async void ClientOnUserChanged(object _, PropertyChangedEventArgs<IUser> e)
        {
            // The reload is marshalled onto the main thread.
            await AsyncDispatcher.ExecuteOnMainThreadAsync(async () =>
            {
                await InitViewModels(_selectedUploadItemsKind?.Kind);
            }, true);
        }
        #endregion

        #region Methode
        private async Task InitViewModels(UploadItemsKind? uploadItemsKind = null)
        {
            await MetroMvxViewModelHelper.Try(this, async ctrl =>
            {
                var spaces = await _client.GetUploadSpaces();
                // When the client returns no spaces, spaces, selection and permissions are left
                // unchanged.
                if (spaces != null)
                {
                    await RefreshPermissionsAsync(_client.Permissions);
                    var id = _selectedSpace?.Id;

                    Spaces = new ObservableCollection<IUploadSpace>(spaces.Spaces.ToList());
                    // Keeps the previously selected space by Id, or takes the first when none was
                    // selected. Example: old Id 5 with new Ids [3, 5] selects 5; with [3, 7] the
                    // selection becomes null and no space refresh happens.
                    var selectItem = Spaces.FirstOrDefault(t => id == null || t.Id == id);
                    // Writing the field directly skips the setter's unawaited refresh, so the
                    // notification is raised by hand and the refresh is awaited on the next line.
                    _selectedSpace = selectItem;
                    await RaisePropertyChanged(() => SelectedSpace);
                    await RefreshSpaceAsync(selectItem);
                    // Without a requested kind the first available item view model is selected.
                    SelectedUploadItems = uploadItemsKind.HasValue
                        ? AvailableUploadItems.FirstOrDefault(
                            model => model.Kind == uploadItemsKind.Value)
                        : AvailableUploadItems.FirstOrDefault();
                }
            },"fail to initialize uploads view model");
            }
        private async Task RefreshPermissionsAsync(IUserPermissions permissions)
        {
            foreach (var uploadItemsKind in AvailableUploadItems)
            {
                await uploadItemsKind.RefreshPermissions(permissions);
            }
        }
        private async Task RefreshSpaceAsync(IUploadSpace space)
        {
            // A null space is ignored, so clearing the selection sends nothing to the item view
            // models.
            if (space != null)
                foreach (var uploadItemsKind in AvailableUploadItems)
                {
                    await uploadItemsKind.RefreshSpace(space);
                }
        }
        #endregion
    }

}
