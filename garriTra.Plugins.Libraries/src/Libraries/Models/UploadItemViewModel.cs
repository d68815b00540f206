/*
 * Keeps a list of uploads, tracks which of them are selected, and exposes one editable copy that
 * stands for the whole selection, for subclasses that load and delete uploads of one content kind.
 * Any change to the upload list or to an upload's properties recomputes the selection, which
 * rebuilds the editable copy and the three-state tag choices from the selected uploads. Edits to
 * the copy or the tags mark it dirty, which enables the save command, and saving writes the copy's
 * values and tag choices back to every selected upload. Bulk changes set a shared silent flag so
 * the selection is not recomputed once per changed item. RefreshTags must have set the tag model
 * before any upload is selected, because rebuilding reads it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.CloneHelper;
using garriTra.Models.Session;
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Models.Content;
using garriTra.Plugins.Libraries.ViewModels;
using garriTra.Theme.Core.Data;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Extensions.Models;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.Libraries.Models
{
    public abstract class UploadItemViewModel : MetroFuncFlyoutModel, IUploadItemViewModel
    {
        #region Fields

        /// <summary>
        /// Resolved from the MvvmCross IoC container in the constructor.
        /// </summary>
        private readonly IClient _client;
        private readonly ObservableList<IUpload> _uploads;

        private IMvxCommand _deleteSelectedUploadsCommand;
        private IMvxCommand _saveSelectedUploadsCommand;
        private IMvxCommand _navigateToPreviousUploadCommand;
        private IMvxCommand _navigateToNextUploadCommand;

        /// <summary>
        /// A detached copy, or a merged model for several uploads, so edits reach the real uploads
        /// only on save.
        /// </summary>
        private UploadModel _editableUpload;
        private ContentTagsModel _editableUploadTags;
        private string _editableUploadSelectedTagsString;
        private bool _isEditableUploadDirty;

        private bool _hasUploads;
        private bool _hasSelectedUploads;
        private bool _hasMultipleUploadsSelected;
        /// <summary>
        /// While true, SetSelectedUploads returns at once; set around loops that change many
        /// uploads so that each item's PropertyChanged does not trigger a full rebuild.
        /// </summary>
        private bool _isSilentMode;
        private List<UploadModel> _selectedUploads;
        /// <summary>
        /// True when all uploads are selected, false when none are, null for a partial selection.
        /// </summary>
        private bool? _selectedUploadsState;
        private bool _isVisible;

        #endregion

        #region Properties

        public UploadModel EditableUpload
        {
            get => _editableUpload;
            // Moves the PropertyChanged subscription from the old copy to the new one after
            // SetProperty, so assigning a copy does not itself mark it dirty, while later edits to
            // it do.
            set
            {
                if (_editableUpload != null)
                {
                    _editableUpload.PropertyChanged -= EditableUploadOnPropertyChanged;
                }

                SetProperty(ref _editableUpload, value);

                if (value != null)
                {
                    value.PropertyChanged += EditableUploadOnPropertyChanged;
                }
            }
        }

        /// <summary>
        /// One Tag model for all selected uploads
        /// </summary>
        public ContentTagsModel EditableUploadTags
        {
            get => _editableUploadTags;
            protected set { SetProperty(ref _editableUploadTags, value); }
        }

        public string EditableUploadSelectedTagsString
        {
            get => _editableUploadSelectedTagsString;
            set
            {
                SetProperty(ref _editableUploadSelectedTagsString, value);
            }
        }

        /// <summary>
        /// Created on first access and reused, like the other commands below.
        /// </summary>
        public IMvxCommand DeleteSelectedUploadsCommand =>
_deleteSelectedUploadsCommand ?? (_deleteSelectedUploadsCommand = new MvxAsyncCommand(async () => await DeleteSelectedUploads()));

        protected abstract Task DeleteSelectedUploads();

        /// <summary>
        /// Can execute only while the editable copy or its tags have unsaved changes.
        /// </summary>
        public IMvxCommand SaveSelectedUploadsCommand
            => _saveSelectedUploadsCommand ?? (_saveSelectedUploadsCommand = new MvxAsyncCommand(async () => await SaveSelectedUploads(), () => _isEditableUploadDirty));

        public IMvxCommand NavigateToPreviousUploadCommand
            => _navigateToPreviousUploadCommand ?? (_navigateToPreviousUploadCommand = new MvxCommand(DoNavigateToPreviousUploadCommand, NavigateToPreviousUploadCanExecute));

        /// <summary>
        /// Selects the upload just before the first selected one and clears the rest, e.g. uploads
        /// [a,b,c] with b and c selected leaves only a selected.
        /// </summary>
        private void DoNavigateToPreviousUploadCommand()
        {
            var firstItem = _selectedUploads.FirstOrDefault();
            var index = Uploads.IndexOf(firstItem) - 1;

            SelectItem(index);
        }

        /// <summary>
        /// Disabled when the first selected upload is already the first in the list.
        /// </summary>
        private bool NavigateToPreviousUploadCanExecute()
        {
            var number = _selectedUploads.FirstOrDefault();
            var number2 = Uploads.FirstOrDefault();
            return number != number2;
        }


        public IMvxCommand NavigateToNextUploadCommand
            => _navigateToNextUploadCommand ?? (_navigateToNextUploadCommand = new MvxCommand(DoNavigateToNextUploadCommand, NavigateToNextUploadCanExecute));

        /// <summary>
        /// Index past the last selected upload; when it is beyond the list, SelectItem ignores it.
        /// </summary>
        private void DoNavigateToNextUploadCommand()
        {
            var lastItem = _selectedUploads.LastOrDefault();
            var index = Uploads.IndexOf(lastItem) + 1;

            SelectItem(index);
        }

        private bool NavigateToNextUploadCanExecute()
        {
            var number = _selectedUploads.LastOrDefault();
            var number2 = Uploads.LastOrDefault();
            return number != number2;
        }

        /// <summary>
        /// Clears the current selection silently, then selecting the target raises a single
        /// PropertyChanged that recomputes the selection once.
        /// </summary>
        private void SelectItem(int index)
        {
            if (index < 0 || index >= Uploads.Count) { return; }

            _isSilentMode = true;
            foreach (var item in _selectedUploads)
            {
                item.IsSelected = false;
            }
            _isSilentMode = false;

            (Uploads[index] as UploadModel).IsSelected = true;
        }

        /// <summary>
        /// Copies each text field from the editable copy to all selected uploads, then applies the
        /// tag choices; silent mode keeps these writes from rebuilding the copy mid-save.
        /// </summary>
        protected virtual Task SaveSelectedUploads()
        {
            var uploadModel = _editableUpload;
            if (uploadModel == null) { return Task.CompletedTask; }

            _isSilentMode = true;

            ApplyPropertyValue(uploadModel, o => o.Title, (o, s) => o.Title = s);
            ApplyPropertyValue(uploadModel, o => o.Keywords, (o, s) => o.Keywords = s);
            ApplyPropertyValue(uploadModel, o => o.Author, (o, s) => o.Author = s);
            ApplyPropertyValue(uploadModel, o => o.Link, (o, s) => o.Link = s);
            ApplyPropertyValue(uploadModel, o => o.Description, (o, s) => o.Description = s);

            // apply tags
            foreach (var item in EditableUploadTags.Items.SelectMany(o => o.Items).OfType<SelectorItem>())
            {
                var id = item.Id;

                // A tag left indeterminate (null) matches neither case, so each upload keeps its
                // own state for it.
                switch (item.IsSelected)
                {
                    case true:
                        _selectedUploads.ForEach(o => { if (!o.Tags.Contains(id)) o.Tags.Add(id); });
                        break;
                    case false:
                        _selectedUploads.ForEach(o => o.Tags.Remove(id));
                        break;
                }
            }

            _isSilentMode = false;
            SetIsEditableUploadDirty(false);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Detaches the tag handler first so that the tag states set below are not counted as user
        /// edits, and reattaches it once they are in place.
        /// </summary>
        private void ResetEditableUpload()
        {
            if (_editableUploadTags != null)
            {
                _editableUploadTags.SelectionChanged -= OnTagModelSelectionChanged;
            }

            if (!_hasSelectedUploads)
            {
                EditableUpload = null;
                return;
            }

            // For several uploads, a text field keeps its value only when all selected uploads
            // share it, e.g. titles "A","A" give "A" but "A","B" give null; Size is the sum.
            var editableUpload = _hasMultipleUploadsSelected
                ? new UploadModel
                {
                    Title = _selectedUploads.Select(o => o.Title).Distinct().Count() == 1 ? _selectedUploads.FirstOrDefault()?.Title : null,
                    Author = _selectedUploads.Select(o => o.Author).Distinct().Count() == 1 ? _selectedUploads.FirstOrDefault()?.Author : null,
                    Description = _selectedUploads.Select(o => o.Description).Distinct().Count() == 1 ? _selectedUploads.FirstOrDefault()?.Description : null,
                    Keywords = _selectedUploads.Select(o => o.Keywords).Distinct().Count() == 1 ? _selectedUploads.FirstOrDefault()?.Keywords : null,
                    Link = _selectedUploads.Select(o => o.Link).Distinct().Count() == 1 ? _selectedUploads.FirstOrDefault()?.Link : null,
                    Size = _selectedUploads.Select(o => o.Size).Sum()
                }
                : CloneHelper.DeepClone(_selectedUploads.FirstOrDefault());

            // get selected state
            var nums = _selectedUploads.Count;
            // Counts how many selected uploads carry each tag id.
            var tagMap = _selectedUploads.SelectMany(o => o.Tags).GroupBy(s => s)
                .Select(grouping => new { Key = grouping.Key, Count = grouping.Count() })
                .ToDictionary(o => o.Key, o => o.Count);

            foreach (var item in EditableUploadTags.Items.SelectMany(o => o.Items).OfType<SelectorItem>())
            {
                var id = item.Id;

                if (!tagMap.ContainsKey(id))
                {
                    item.IsSelected = false;
                    continue;
                }

                var num = tagMap[id];

                // A tag on all selected uploads becomes checked, on only some becomes
                // indeterminate; e.g. with 3 selected, a count of 3 gives true and a count of 1
                // gives null.
                item.IsSelected = num == nums ? true : (bool?)null;
            }

            OnSelectedUploadsChanged();
            // The copy is assigned after the dirty flag is cleared; since the setter subscribes
            // only after storing it, the rebuilt copy starts clean.
            SetIsEditableUploadDirty(false);

            if (_editableUploadTags != null)
            {
                _editableUploadTags.SelectionChanged += OnTagModelSelectionChanged;
            }

            NavigateToPreviousUploadCommand.RaiseCanExecuteChanged();
            NavigateToNextUploadCommand.RaiseCanExecuteChanged();
            EditableUpload = editableUpload;
        }

        private void EditableUploadOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SetIsEditableUploadDirty(true);
        }

        private void OnTagModelSelectionChanged(object sender, EventArgs e)
        {
            OnSelectedUploadsChanged();

            SetIsEditableUploadDirty(true);
        }

        /// <summary>
        /// Lists the names of tags that are checked or indeterminate, e.g. "Red, Blue", for
        /// display.
        /// </summary>
        private void OnSelectedUploadsChanged()
        {
            // refresh the selected ids
            var selectedItems = _editableUploadTags.Items.SelectMany(o => o.Items).OfType<SelectorItem>().Where(o => o.IsSelected != false).Select(o => o.Name);
            EditableUploadSelectedTagsString = string.Join(", ", selectedItems);
        }

        private void SetIsEditableUploadDirty(bool value)
        {
            _isEditableUploadDirty = value;
            SaveSelectedUploadsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Null values are skipped, so a field left null because selected uploads differ does not
        /// overwrite their individual values.
        /// </summary>
        private void ApplyPropertyValue(IUpload item, Func<IUpload, string> valueAction, Action<IUpload, string> setAction)
        {
            var value = valueAction(item);

            if (value == null) { return; }

            foreach (var currentItem in _selectedUploads)
            {
                setAction?.Invoke(currentItem, value);
            }
        }
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Uses v2015 as the minimum version.
        /// </summary>
        protected UploadItemViewModel(ContentKind kind)
            : this(kind, ApplicationHelper.Version.v2015)
        {
        }

        protected UploadItemViewModel(ContentKind kind, ApplicationHelper.Version minVersion)
        {
            Kind = kind;
            MinVersion = minVersion;

            _uploads = new ObservableList<IUpload>();

            // Removing before adding keeps the handler attached only once.
            Uploads.CollectionChanged -= UploadsOnCollectionChanged;
            Uploads.CollectionChanged += UploadsOnCollectionChanged;

            // Starts empty so navigation and rebuilding have a list before any upload exists.
            SelectedUploads = new List<UploadModel>();

            _client = MvvmCross.Mvx.IoCProvider.Resolve<IClient>();
        }

        protected bool IsLoaded { get; set; }

        protected IClient Client => _client;

        public ObservableList<IUpload> Uploads => _uploads;

        public bool HasUploads
        {
            get => _hasUploads;
            private set => SetProperty(ref _hasUploads, value);
        }

        public List<UploadModel> SelectedUploads
        {
            get => _selectedUploads;
            private set => SetProperty(ref _selectedUploads, value);
        }

        /// <summary>
        /// Setting true or false selects or clears every upload in silent mode and recomputes once;
        /// null, which only means a partial selection, is ignored.
        /// </summary>
        public bool? SelectedUploadsState
        {
            get => _selectedUploadsState;

            set
            {
                if (!SetProperty(ref _selectedUploadsState, value)) { return; }

                if (value == null) { return; }

                _isSilentMode = true;
                foreach (var item in Uploads.OfType<UploadModel>())
                {
                    item.IsSelected = value.Value;
                }
                _isSilentMode = false;

                SetSelectedUploads();
            }
        }

        public bool HasMultipleUploadsSelected
        {
            get => _hasMultipleUploadsSelected;
            private set => SetProperty(ref _hasMultipleUploadsSelected, value);
        }

        public bool HasSelectedUploads
        {
            get => _hasSelectedUploads;
            private set => SetProperty(ref _hasSelectedUploads, value);
        }

        public IUploadsViewModel ParentViewModel { get; set; }

        #endregion

        #region Public members

        public ContentKind Kind { get; }

        public bool Visible
        {
            get => _isVisible;

            set => SetProperty(ref _isVisible, value);
        }

        public ApplicationHelper.Version MinVersion { get; }

        public string SelectedSpaceId { get; set; }

        /// <summary>
        /// Resets the loaded flag; only an initialized view model is finalized and then initialized
        /// again.
        /// </summary>
        public async Task Reload()
        {
            IsLoaded = false;

            if (IsInitialized)
            {
                await MetroMvxViewModelHelper.FinalizeViewModel(this);
                await MetroMvxViewModelHelper.InitializeViewModel(this);
            }
        }

        #endregion

        #region Collection handlers

        /// <summary>
        /// Hooks every model upload's PropertyChanged, removing first so repeated collection
        /// changes do not attach twice, then recomputes the selection.
        /// </summary>
        protected virtual void UploadsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            HasUploads = Uploads.Count > 0;

            foreach (var item in Uploads.OfType<UploadModel>().ToList())
            {
                item.PropertyChanged -= GridItemOnPropertyChanged;
                item.PropertyChanged += GridItemOnPropertyChanged;
            }

            SetSelectedUploads();
        }

        /// <summary>
        /// Guarded by silent mode, which also stops the nested PropertyChanged events raised while
        /// it runs from re-entering.
        /// </summary>
        private void SetSelectedUploads()
        {
            if (_isSilentMode)
            {
                return;
            }
            _isSilentMode = true;

            SelectedUploads = Uploads.OfType<UploadModel>().Where(upload => upload.IsSelected).ToList();
            // Writes the field directly and raises the notification, bypassing the setter so the
            // uploads are not reselected.
            _selectedUploadsState = SelectedUploads.Count == 0 ? false : SelectedUploads.Count == Uploads.Count ? (bool?)true : null;
            RaisePropertyChanged(nameof(SelectedUploadsState));
            // True for both a full and a partial selection.
            HasSelectedUploads = !(SelectedUploadsState == false);
            HasMultipleUploadsSelected = SelectedUploads.Count > 1;

            ResetEditableUpload();

            _isSilentMode = false;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Any property change on an upload, not only IsSelected, recomputes the selection.
        /// </summary>
        private void GridItemOnPropertyChanged(object sender, PropertyChangedEventArgs e) => SetSelectedUploads();
        #endregion

        /// <summary>
        /// Fetches the tags for this content kind and assigns the bound tag model on the main
        /// thread.
        /// </summary>
        protected async Task RefreshTags()
        {
            var value = await Client.GetContentTags(Kind);
            await AsyncDispatcher.ExecuteOnMainThreadAsync(() => EditableUploadTags = new ContentTagsModel(value));
        }
    }
}
