/*
 * Hosts the library view models found by reflection, drops those that need a newer host
 * application, and coordinates which one is open. It also pushes shared UI state (minimal mode,
 * filters, preview, large layout) down to every library. The constructor builds `Libraries` with a
 * leading null entry and applies permission-based visibility. `InitializeViewModel` subscribes to
 * client user and permission events, then resets the libraries. `Navigate` chooses the library to
 * open, and the `CurrentLibrary` setter closes the old one, opens and tracks the new one. Filters
 * and preview are child view models created lazily, shown through navigation and owned by this
 * view's window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Models;
using garriTra.Models.Event;
using garriTra.Models.Plugin;
using garriTra.Models.Session;
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Helpers;
using garriTra.Plugins.Libraries.Models;
using garriTra.Plugins.Libraries.Properties;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Extensions.Models;
using garriTra.Theme.Extensions.Mvx.Presenters;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Helpers.WindowHelper;

namespace garriTra.Plugins.Libraries.ViewModels
{
    /// <summary>
    /// Concrete subclasses supply `RefreshView` and pass in page sizes and the pagination flag.
    /// </summary>
    public abstract class LibrariesViewModel : MetroDialogModel, ILibrariesViewModel
    {
        #region Fields
        private readonly IClient _client;
        private readonly IMvxNavigationService _navigation;
        private readonly IMetroMvxWpfViewPresenter _presenter;

        private IMvxCommand _closeFiltersCommand;
        private IMvxCommand _closePreviewCommand;
        private IContent _content;
        private ILibraryViewModel _library;
        private FiltersViewModel _libraryFiltersViewModel;
        private bool _libraryIsFiltersVisible;
        private bool _libraryIsLargeLayout;
        private bool _libraryIsMinimalMode;
        private bool _libraryIsPreviewVisible;
        private IUserPermissions _libraryPermissions;
        private PreviewViewModel _libraryPreviewViewModel;
        private IMvxCommand _showFiltersCommand;
        private IMvxCommand _showLayoutManagerCommand;
        private IMvxCommand<IContent> _showPreviewCommand;
        private IMvxCommand _showUploadCommand;
        #endregion
        #region Protected

        /// <summary>
        /// Called from the `IsMinimalMode` setter, only after the value actually changes.
        /// </summary>
        protected abstract void RefreshView();

        /// <summary>
        /// `pageSizes` needs an entry for every discovered library `Kind`. The indexer below throws
        /// `KeyNotFoundException` for a missing kind.
        /// </summary>
        protected LibrariesViewModel(IClient client, IMvxNavigationService navigation, IMetroMvxWpfViewPresenter presenter, Dictionary<ContentKind, int> pageSizes, bool isPagination = false)
        {
            Header = Resources.RibbonButtonLibraries_Label;

            _client = client;
            _presenter = presenter;
            _navigation = navigation;

            // Host application version; any library whose `MinVersion` is greater is excluded,
            // e.g. version 3 keeps a library with `MinVersion` 2 and drops one with 4.
            var lorneRixVersion = VersionHelper.GetVersion(Mvx.IoCProvider.Resolve<IAddin>().Application);
            // `GetType` returns the runtime type, so the scan covers the concrete subclass's
            // assembly. Each creatable `LibraryViewModel` subclass is built through IoC and sorted
            // by `Kind`, which later makes "first visible" the lowest kind.
            var libraries = base.GetType().Assembly
                .CreatableTypes()
                .Where(type => type.IsSubclassOf(typeof(LibraryViewModel)))
                .Select(type => Mvx.IoCProvider.IoCConstruct(type))
                .OfType<LibraryViewModel>()
                .OrderBy(model => model.Kind)
                .Where(model => lorneRixVersion >= model.MinVersion)
                .ToList();

            foreach (var library in libraries)
            {
                library.ParentViewModel = this;
                library.SetPageSize(pageSizes[library.Kind]);
                library.IsPagination = isPagination;
            }

            // `Libraries` always starts with a null entry, so any code enumerating it directly
            // must skip nulls; `GetLibraries` does this.
            libraries.Insert(0, null);

            Libraries = new ObservableCollection<LibraryViewModel>(libraries);

            // Visibility is computed from the current permissions before any permission event is
            // subscribed.
            UpdateLibraries();
        }

        /// <summary>
        /// Returns a new list without the null entry, so callers iterate a snapshot.
        /// </summary>
        internal List<LibraryViewModel> GetLibraries()
        {
            return Libraries.Where(model => model != null).ToList();
        }

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            // Removing before adding keeps repeated initialization from attaching the handler
            // twice.
            _client.UserChanged -= UserChanged;
            _client.UserChanged += UserChanged;

            _client.PermissionsChanged -= PermissionsChanged;
            _client.PermissionsChanged += PermissionsChanged;

            // With `autoNavigate` false, this resets every library and re-initializes the current
            // one without choosing another.
            await Expand(false);
        }

        /// <summary>
        /// Child windows are closed only if they were ever created.
        /// </summary>
        public override async Task FinalizeViewModel()
        {
            if (_libraryFiltersViewModel != null)
            {
                await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Close(_libraryFiltersViewModel);
            }

            if (_libraryPreviewViewModel != null)
            {
                await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Close(_libraryPreviewViewModel);
            }

            if (_client != null)
            {
                _client.UserChanged -= UserChanged;
            }

            await base.FinalizeViewModel();
        }

        /// <summary>
        /// No-op until a library has been opened.
        /// </summary>
        public override async Task TrackViewModel()
        {
            if (_library == null)
            {
                return;
            }

            await _library.TrackViewModel();
            await Task.CompletedTask;
        }

        /// <summary>
        /// Resets every library first. With `autoNavigate`, a missing or hidden current library
        /// triggers `Navigate`. Otherwise the current library, if any, is finalized then
        /// initialized again, which also happens when `autoNavigate` is true but the current
        /// library is still visible.
        /// </summary>
        private async Task Expand(bool autoNavigate = false)
        {
            foreach (var model in GetLibraries())
            {
                model.Reset();
            }

            if (autoNavigate && (CurrentLibrary == null || CurrentLibrary.Visible == false))
            {
                await Navigate();
            }
            else if (CurrentLibrary != null)
            {
                await MetroMvxViewModelHelper.FinalizeViewModel(CurrentLibrary);
                await MetroMvxViewModelHelper.InitializeViewModel(CurrentLibrary);
            }
        }
        #endregion
        #region ILibraryViewModel

        public ObservableCollection<LibraryViewModel> Libraries { get; }

        public bool IsMinimalMode
        {
            get { return _libraryIsMinimalMode; }
            set
            {
                // `SetProperty` returns false for an unchanged value, so repeated assignments
                // cause no side effects.
                if (!SetProperty(ref _libraryIsMinimalMode, value))
                {
                    return;
                }

                if (value)
                {
                    // Entering minimal mode hides filters in each library; leaving it does not
                    // restore them.
                    ApplyToLibraries((model) => { model.IsFiltersVisible = false; });
                }

                RefreshView();
            }
        }

        /// <summary>
        /// Created once and cached; each execution resolves a fresh layout manager view model and
        /// initializes it with false before navigating.
        /// </summary>
        public IMvxCommand ShowLayoutManagerCommand => _showLayoutManagerCommand ?? (_showLayoutManagerCommand = new MvxAsyncCommand(async () =>
        {
            var viewModel = Mvx.IoCProvider.Resolve<LibrariesLayoutManagerViewModel>();
            viewModel.Init(false);
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate(viewModel);
        }));

        /// <summary>
        /// Order matters: the old library is marked closed before the field changes. The new one is
        /// opened, minimal mode is cleared, the preview is hidden, upload availability is
        /// re-queried and tracking starts. Assigning null only closes the previous library.
        /// </summary>
        public ILibraryViewModel CurrentLibrary
        {
            get { return _library; }
            set
            {
                if (_library != null)
                {
                    _library.IsOpen = false;
                }

                SetProperty(ref _library, value);

                if (value != null)
                {
                    value.IsOpen = true;

                    IsMinimalMode = false;

                    ClosePreviewCommand.Execute();

                    ShowUploadCommand.RaiseCanExecuteChanged();

                    // Not awaited, so the setter returns before tracking completes.
                    TrackViewModel().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Only an actual change is mirrored to every library, through `ApplyToLibraries`.
        /// </summary>
        public bool IsFiltersVisible
        {
            get { return _libraryIsFiltersVisible; }
            set
            {
                if (!SetProperty(ref _libraryIsFiltersVisible, value))
                {
                    return;
                }

                ApplyToLibraries((library) => { library.IsFiltersVisible = value; });
            }
        }

        /// <summary>
        /// Mirrored to each library on change; `ClosePreviewCommand` sets this to false.
        /// </summary>
        public bool IsPreviewVisible
        {
            get { return _libraryIsPreviewVisible; }
            set
            {
                if (!SetProperty(ref _libraryIsPreviewVisible, value))
                {
                    return;
                }

                ApplyToLibraries((library) => { library.IsPreviewVisible = value; });
            }
        }

        /// <summary>
        /// Mirrored to each library on change, like the other shared flags.
        /// </summary>
        public bool IsLargeLayout
        {
            get { return _libraryIsLargeLayout; }
            set
            {
                if (!SetProperty(ref _libraryIsLargeLayout, value))
                {
                    return;
                }

                ApplyToLibraries((library) => { library.IsLargeLayout = value; });
            }
        }

        public IContent CurrentContent
        {
            get { return _content; }
            set
            {
                SetProperty(ref _content, value);
            }
        }

        /// <summary>
        /// `CurrentContent` is set before navigating, so the preview sees the selected item. One
        /// `PreviewViewModel` is cached and reused on later calls.
        /// </summary>
        public IMvxCommand<IContent> ShowPreviewCommand => _showPreviewCommand ?? (_showPreviewCommand = new MvxAsyncCommand<IContent>(async (content) =>
        {
            CurrentContent = content;

            if (_libraryPreviewViewModel == null)
            {
                _libraryPreviewViewModel = Mvx.IoCProvider.IoCConstruct<PreviewViewModel>();
                _libraryPreviewViewModel.ParentViewModel = this;
            }

            await _navigation.Navigate(_libraryPreviewViewModel);

            // Makes this view's window the owner of the preview window; if either window cannot be
            // found, ownership is skipped silently.
            var parent = HWndViewsHelper.GetHWndWindow(_presenter, _libraryPreviewViewModel)?.View;
            if (parent == null) return;

            var owner = HWndViewsHelper.GetHWndWindow(_presenter, this)?.View;
            if (owner == null) return;

            WindowHelper.SetWindowOwner(parent, WindowHelper.GetWindowHandle(owner));
        }));

        public IMvxCommand ShowFiltersCommand => _showFiltersCommand ?? (_showFiltersCommand = new MvxAsyncCommand(async () =>
        {
            if (_libraryFiltersViewModel == null)
            {
                _libraryFiltersViewModel = Mvx.IoCProvider.IoCConstruct<FiltersViewModel>();
                _libraryFiltersViewModel.ParentViewModel = this;
            }

            await _navigation.Navigate(_libraryFiltersViewModel);

            var parent = HWndViewsHelper.GetHWndWindow(_presenter, _libraryFiltersViewModel)?.View;
            if (parent == null) return;

            // Subscribed only when the filters window is found. Its close then clears the cached
            // view model, so the next show builds a new one.
            parent.Closed += FilterClosed;

            var owner = HWndViewsHelper.GetHWndWindow(_presenter, this)?.View;
            if (owner == null) return;

            WindowHelper.SetWindowOwner(parent, WindowHelper.GetWindowHandle(owner));
        }));

        /// <summary>
        /// Dropping the reference forces `ShowFiltersCommand` to construct a fresh
        /// `FiltersViewModel`, and the shared flag is turned off for every library.
        /// </summary>
        private void FilterClosed(object sender, EventArgs e)
        {
            _libraryFiltersViewModel = null;

            IsFiltersVisible = false;
        }

        /// <summary>
        /// Does nothing when no filters view model exists; closing happens on the main thread,
        /// after which `FilterClosed` clears the field.
        /// </summary>
        public IMvxCommand CloseFiltersCommand => _closeFiltersCommand ?? (_closeFiltersCommand = new MvxAsyncCommand(async () =>
        {
            if (_libraryFiltersViewModel != null)
            {
                await AsyncDispatcher.ExecuteOnMainThreadAsync(() =>
                {
                    _navigation.Close(_libraryFiltersViewModel);
                });
            }
        }));

        /// <summary>
        /// Hides the preview window rather than closing it, so the cached preview view model stays
        /// reusable.
        /// </summary>
        public IMvxCommand ClosePreviewCommand => _closePreviewCommand ?? (_closePreviewCommand = new MvxAsyncCommand(async () =>
        {
            await AsyncDispatcher.ExecuteOnMainThreadAsync(() =>
            {
                HWndViewsHelper.GetHWndWindow(_presenter, _libraryPreviewViewModel)?.View?.Hide();
                IsPreviewVisible = false;
            });
        }));

        public IMvxCommand ShowUploadCommand => _showUploadCommand ?? (_showUploadCommand = new MvxAsyncCommand(async () =>
        {
            // Builds a URI naming `UploadsViewModel` with `kind=Uploader` and `type` set to the
            // current library's `Kind`. It reads `CurrentLibrary` without a null check, so a
            // library must be open.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate(string.Format("{0}{1}/?kind={2}&type={3}", "lornerix://", "UploadsViewModel", "Uploader", CurrentLibrary.Kind));
        }));

        #endregion
        #region Members

        /// <summary>
        /// Uses the given kind, else the current library's kind, and searches visible libraries
        /// only. If that kind is hidden or absent, the first visible library is chosen; with none
        /// visible, nothing changes. The assignment runs on the main thread.
        /// </summary>
        public async Task Navigate(ContentKind? type = null)
        {
            var kind = type ?? CurrentLibrary?.Kind;
            var visible = GetLibraries().Where(library => library.Visible).ToList();
            var model = visible.FirstOrDefault(library => library.Kind == kind) ?? visible.FirstOrDefault();
            if (model != null)
            {
                await AsyncDispatcher.ExecuteOnMainThreadAsync(() => { CurrentLibrary = model; });
            }
        }

        /// <summary>
        /// Blank input is ignored. Parsing is case-insensitive, and an unparsable name still
        /// navigates with a null kind, keeping the current library or falling back to the first
        /// visible one. The task is not awaited.
        /// </summary>
        public void Init(string type)
        {
            if (string.IsNullOrWhiteSpace(type)) return;

            ContentKind? kind = null;
            if (Enum.TryParse<ContentKind>(type, true, out ContentKind result))
            {
                kind = result;
            }

            Navigate(kind).ConfigureAwait(false);
        }

        #endregion
        #region EventHandlers

        /// <summary>
        /// A user switch hides the preview, recomputes visibility and resets with auto-navigation,
        /// moving away from a library the new user cannot see.
        /// </summary>
        private async void UserChanged(object sender, PropertyChangedEventArgs<IUser> args)
        {
            ClosePreviewCommand.Execute();

            await Initialize(true);
        }

        /// <summary>
        /// A permission change only recomputes visibility; it does not reset or navigate.
        /// </summary>
        private async void PermissionsChanged(object sender, PropertyChangedEventArgs<IUserPermissions> args)
        {
            ClosePreviewCommand.Execute();

            await AsyncDispatcher.ExecuteOnMainThreadAsync(() => { UpdateLibraries(); });
        }

        #endregion
        #region Private
        /// <summary>
        /// Each library's visibility comes from the system setting for its kind, evaluated against
        /// the view permission. The upload button is evaluated against the upload permission. A
        /// kind with no setting is hidden and shows no upload.
        /// </summary>
        private void UpdateLibraries()
        {
            _libraryPermissions = _client.Permissions;

            var viewer = _libraryPermissions?.View;
            var uploader = _libraryPermissions?.Upload;

            foreach (var model in GetLibraries())
            {
                var setting = LibrarySystemSettingsHelper.GetSetting(model.Kind);

                model.Visible = setting?.GetVisible(viewer) ?? false;
                model.IsUploadVisible = setting?.GetVisible(uploader) ?? false;
            }
        }

        /// <summary>
        /// Visibility is updated before `Expand`, so its visibility check sees the new permissions.
        /// </summary>
        private async Task Initialize(bool autoNavigate = false)
        {
            await AsyncDispatcher.ExecuteOnMainThreadAsync(async () =>
            {
                UpdateLibraries();
                await Expand(autoNavigate);
            });
        }

        /// <summary>
        /// The work is queued on the main thread and not awaited, so libraries may update after the
        /// calling setter has returned.
        /// </summary>
        private void ApplyToLibraries(Action<LibraryViewModel> action)
        {
            AsyncDispatcher.ExecuteOnMainThreadAsync(() =>
            {
                foreach (var library in GetLibraries())
                {
                    action?.Invoke(library);
                }
            });
        }
        #endregion
    }
}
