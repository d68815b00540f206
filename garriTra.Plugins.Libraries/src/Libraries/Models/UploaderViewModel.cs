/*
 * Abstract base view model for uploading content of one kind in two stages. Candidate items are
 * first gathered in PreUploads, behind an optional pre-load panel and a pre-select panel. A
 * tri-state select-all checkbox is kept in step with each item's IsSelected. Finishing the
 * selection moves the checked items into Uploads. UploadCommand then zips and posts each upload to
 * the selected space. InitializeViewModel must run before uploading, since it loads Permission,
 * creates TempFolder and subscribes to PreUploads changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Media;
using garriTra.Helpers;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.ImageHelper;
using garriTra.Models.Report;
using garriTra.Models.Session;
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Models.Content;
using garriTra.Plugins.Libraries.Properties;
using garriTra.Theme.Core.Controls.DialogWindows;
using garriTra.Theme.Core.Data;
using garriTra.Theme.Extensions.Helpers;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Logging;

namespace garriTra.Plugins.Libraries.Models
{
    public abstract class UploaderViewModel : UploadItemViewModel
    {
        private readonly ObservableList<UploadModel> _preUploads;

        private List<UploadModel> _selectedPreUploads;

        public ObservableList<UploadModel> PreUploads => _preUploads;

        public List<UploadModel> SelectedPreUploads
        {
            get => _selectedPreUploads;
            set => SetProperty(ref _selectedPreUploads, value);
        }

        private bool? _selectedPreUploadsIsChecked;

        private bool _selectedAllSelectCheckBoxAction = false;

        public bool? SelectedPreUploadsIsChecked
        {
            get => _selectedPreUploadsIsChecked;
            set
            {
                // SetProperty returns false when the value is unchanged, so nothing is pushed to
                // the items then; a null (indeterminate) value is stored but selects or clears
                // nothing.
                if (!SetProperty(ref _selectedPreUploadsIsChecked, value)) return;
                if (!value.HasValue) return;
                // Raising the flag makes every item's PropertyChanged callback return early, so
                // the summary is recomputed once after the loop rather than once per item.
                _selectedAllSelectCheckBoxAction = true;
                foreach (var upload in PreUploads)
                {
                    upload.IsSelected = value.Value;
                }
                _selectedAllSelectCheckBoxAction = false;
                OnSelectedAllSelectCheckBoxAction();
            }
        }

        protected bool IsPreLoadEnabled { get; set; } = false;

        protected abstract Task<bool> BeforePreLoad();

        private IMvxCommand _showPreLoadCommand;
        public IMvxCommand ShowPreLoadCommand => _showPreLoadCommand ?? (_showPreLoadCommand = new MvxAsyncCommand(ShowPreLoadAction));
        private async Task ShowPreLoadAction()
        {
            // Candidates from an earlier session are dropped before the subclass hook runs; the
            // hook returning false leaves both panels as they were.
            PreUploads.Clear();
            if (await BeforePreLoad())
            {
                IsPreLoadVisible = true;
                // Without a separate pre-load step, the flow goes straight into pre-select.
                if (IsPreLoadEnabled)
                {
                    IsPreSelectVisible = false;
                }
                else
                {
                    ShowPreSelectCommand.Execute();
                }
            }
        }

        private IMvxCommand _hidePreLoadCommand;
        public IMvxCommand HidePreLoadCommand => _hidePreLoadCommand ?? (_hidePreLoadCommand = new MvxCommand(HidePreLoadAction));
        private void HidePreLoadAction()
        {
            IsPreLoadVisible = false;
            IsPreSelectVisible = false;
            PreUploads.Clear();
        }

        private bool _isPreLoadVisible = false;
        public bool IsPreLoadVisible
        {
            get => _isPreLoadVisible;
            set => SetProperty(ref _isPreLoadVisible, value);
        }

        protected UploaderViewModel(ContentKind kind) : this(kind, ApplicationHelper.Version._11_0)
        {
        }

        protected UploaderViewModel(ContentKind kind, ApplicationHelper.Version minVersion)
            : base(kind, minVersion)
        {
            var name = $"Uploader{kind}_Empty";
            // For a kind K the keys are UploaderK_Empty plus the Description, ToolTip and Add
            // suffixes. A missing image leaves EmptyImage null, and a missing Add text falls back
            // to the shared Uploader_Add string.
            EmptyImage = ((Bitmap)Properties.Resources.ResourceManager.GetObject(name))?.ToBitmapSource();
            EmptyDescription = Properties.Resources.ResourceManager.GetString($"{name}Description");
            EmptyToolTip = Properties.Resources.ResourceManager.GetString($"{name}ToolTip");
            EmptyAdd = Properties.Resources.ResourceManager.GetString($"{name}Add") ??
                       Properties.Resources.Uploader_Add;

            // Both services must be registered in the MvvmCross IoC container before any uploader
            // is constructed.
            _apiClient = Mvx.IoCProvider.Resolve<IClient>();
            _log = Mvx.IoCProvider.Resolve<IMvxLog>();
            _preUploads = new ObservableList<UploadModel>();
        }

        protected override Task DeleteSelectedUploads()
        {
            foreach (UploadModel upload in SelectedUploads)
            {
                Uploads.Remove(upload);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Every current item is rewired, not just e.NewItems. Removing before adding keeps exactly
        /// one handler per item, even for items that were already subscribed.
        /// </summary>
        private void PreUploadsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var oldItem in _preUploads.ToList())
            {
                oldItem.PropertyChanged -= Upload_OnPropertyChanged;
                oldItem.PropertyChanged += Upload_OnPropertyChanged;
            }

            OnSelectedAllSelectCheckBoxAction();
        }

        /// <summary>
        /// Also reached from each item's PropertyChanged. The flag stops the recursion that would
        /// otherwise come from the writes below.
        /// </summary>
        private void OnSelectedAllSelectCheckBoxAction()
        {
            if (_selectedAllSelectCheckBoxAction) return;
            _selectedAllSelectCheckBoxAction = true;
            // ToList gives a separate list, so a later PreUploads.Clear does not empty a selection
            // already handed to FinishPreSelectAction.
            SelectedPreUploads = PreUploads.Where(upload => upload.IsSelected).ToList();
            // The empty case is tested first, so an empty PreUploads yields false rather than
            // true. For example, with 3 items and 2 selected the result is null; with 0 selected
            // it is false; with all 3 selected it is true.
            if (SelectedPreUploads.Count == 0)
            {
                // The backing field is written directly because the setter would push the value
                // back onto every item; the change is announced by hand below.
                _selectedPreUploadsIsChecked = false;
            }
            else if (SelectedPreUploads.Count == PreUploads.Count)
            {
                _selectedPreUploadsIsChecked = true;
            }
            else
            {
                _selectedPreUploadsIsChecked = null;
            }

            RaisePropertyChanged(nameof(SelectedPreUploadsIsChecked));
            // The finish command's availability depends on the state just computed, so it is
            // re-queried here.
            FinishPreSelectCommand.RaiseCanExecuteChanged();
            _selectedAllSelectCheckBoxAction = false;
        }

        private bool _isPreSelectVisible = false;
        public bool IsPreSelectVisible
        {
            get => _isPreSelectVisible;
            set => SetProperty(ref _isPreSelectVisible, value);
        }

        private IMvxCommand _showPreSelectCommand;
        public IMvxCommand ShowPreSelectCommand => _showPreSelectCommand ?? (_showPreSelectCommand = new MvxAsyncCommand(ShowPreSelectAction));
        private async Task ShowPreSelectAction()
        {
            if (await BeforePreSelect())
            {
                IsPreSelectVisible = true;
            }
        }

        protected abstract Task<bool> BeforePreSelect();

        private IMvxCommand _hidePreSelectCommand;
        public IMvxCommand HidePreSelectCommand => _hidePreSelectCommand ?? (_hidePreSelectCommand = new MvxCommand(HidePreSelectAction));
        /// <summary>
        /// When pre-load is disabled, pre-select was opened directly by ShowPreLoadAction, so
        /// closing it must close the pre-load panel too.
        /// </summary>
        private void HidePreSelectAction()
        {
            if (!IsPreLoadEnabled)
            {
                HidePreLoadCommand.Execute();
            }
            IsPreSelectVisible = false;
            PreUploads.Clear();
        }

        private IMvxCommand _finishPreSelectCommand;
        public IMvxCommand FinishPreSelectCommand => _finishPreSelectCommand ?? (_finishPreSelectCommand = new MvxAsyncCommand(FinishPreSelectAction, FinishPreSelectCanExecute));
        /// <summary>
        /// The selected items are added first, then HidePreLoadCommand hides both panels and clears
        /// PreUploads. That clear recomputes SelectedPreUploads to an empty list.
        /// </summary>
        private Task FinishPreSelectAction()
        {
            var uploads = SelectedPreUploads;
            Uploads.AddRange(uploads);
            HidePreLoadCommand.Execute();
            return Task.CompletedTask;
        }

        private bool FinishPreSelectCanExecute()
        {
            // True for both all-selected and indeterminate, so at least one item must be checked.
            return SelectedPreUploadsIsChecked != false;
        }

        private IMvxCommand _handleActionCommand;

        public IMvxCommand HandleActionCommand => _handleActionCommand ??
                                                (_handleActionCommand =
                                                    new MvxAsyncCommand<IAction>(HandleActionAction));

        /// <summary>
        /// The event is tracked after Try returns, whatever the outcome of HandleAction; the
        /// action's Data text is recorded as the event label.
        /// </summary>
        private async Task HandleActionAction(IAction action)
        {
            await this.Try(async () =>
            {
                await _apiClient.HandleAction(action);
            }, "fail to handle action");

            _apiClient?.Tracker?.TrackEvent(EventCategory.Upload, action.Type.ToString(), ((object)action.Data).ToString());
        }

        private string _tempFolder;

        protected string TempFolder
        {
            get => _tempFolder;
            private set => _tempFolder = value;
        }

        private readonly IClient _apiClient;
        private readonly IMvxLog _log;

        public ImageSource EmptyImage { get; }

        public string EmptyDescription { get; }

        public string EmptyToolTip { get; }

        public string EmptyAdd { get; }


        private IUploadPermission _permission;

        public IUploadPermission Permission
        {
            get => _permission;
            set => SetProperty(ref _permission, value);
        }

        private IMvxCommand _uploadCommand;

        /// <summary>
        /// IsLoaded makes the reset, the loads and the temp-folder creation happen only once. The
        /// PreUploads handler is re-attached on every call, with unsubscription first so that
        /// repeated initialisation never subscribes twice.
        /// </summary>
        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            if (!IsLoaded)
            {
                Uploads.Clear();
                PreUploads.Clear();
                // Tags and permission are fetched concurrently, and both must finish before the
                // view model counts as loaded.
                await Task.WhenAll(RefreshTags(), LoadPermission());
                TempFolder = DirectoryHelper.CreateTempDirectory("upload");
                IsLoaded = true;
            }

            PreUploads.CollectionChanged -= PreUploadsOnCollectionChanged;
            PreUploads.CollectionChanged += PreUploadsOnCollectionChanged;
        }

        private async Task LoadPermission()
        {
            var upload = await _apiClient.GetUploadPermission(SelectedSpaceId, Kind);

            // Permission raises a property change for bound UI, so it is assigned on the main
            // thread.
            await AsyncDispatcher.ExecuteOnMainThreadAsync(() => { Permission = upload; });
        }

        private void Upload_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnSelectedAllSelectCheckBoxAction();
        }

        public IMvxCommand UploadCommand =>
            _uploadCommand ?? (_uploadCommand =
                new MvxAsyncCommand(UploadAction, CanUploadAction));

        private async Task UploadAction()
        {
            var exceptions = new List<Exception>();

            await this.Try(async (BusyIndicatorDialogController controller) =>
            {
                controller.SetTitle(Resources.Uploader_Uploading);

                var spaceId = SelectedSpaceId;
                if (spaceId != null)
                {
                    // A snapshot is taken because successful items are removed from Uploads inside
                    // the loop. The walk runs from the last item to the first.
                    var uploads = Uploads.OfType<UploadModel>().ToList();
                    var count = uploads.Count;
                    var i = count - 1;
                    while (i >= 0)
                    {
                        // Cancelling stops before the next item. Items already posted stay
                        // removed, and failures collected so far are still reported below.
                        if (controller.IsCanceled)
                        {
                            break;
                        }
                        var upload = uploads[i];
                        try
                        {
                            // The size is compared with the loaded permission limit, and the
                            // limit's description becomes the error message. A failed item stays
                            // in Uploads so it can be retried.
                            if (upload.Size > Permission.Limit.Size)
                            {
                                throw new Exception(Permission.Limit.Description);
                            }

                            var zipFile = upload.ToZipFile(TempFolder);
                            await _apiClient.PostUpload(spaceId, Kind, zipFile, CancellationTokenSource.Token);
                            Uploads.Remove(upload);
                        }
                        catch (Exception e)
                        {
                            exceptions.Add(e);
                        }

                        // Progress counts items processed. With count 4, i goes 3, 2, 1, 0 and
                        // progress goes 0.25, 0.5, 0.75, 1.0.
                        controller.SetProgress((1 - i / (double)count));
                        i--;
                    }

                    if (exceptions.Count > 0)
                    {
                        // Identical messages are merged, so two files that are both too large
                        // produce one line. The full set of exceptions is kept in the inner
                        // AggregateException.
                        throw new Exception(string.Join("\r\n", exceptions.Select(e => e.Message).Distinct()), new AggregateException(exceptions));
                    }

                    // Reached only when no item failed; when no space is selected the whole block
                    // is skipped and nothing is shown.
                    await this.ShowToastAsyncEx(Resources.Uploader_UploadSuccessfully);
                }
            }, string.Empty);
        }

        /// <summary>
        /// Uploading is never disabled through CanExecute.
        /// </summary>
        private bool CanUploadAction()
        {
            return true;
        }
    }
}
