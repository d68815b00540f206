/*
 * Backs an upload flyout: it holds a list of content configs, pads it with null slots to fill a
 * uniform grid, lets the selected configs be retagged or retitled together, and uploads every
 * non-null config under a progress dialog. The temp folder created at construction is handed to
 * each config when the list is assigned, and every edit is saved there through
 * ContentHelper.SaveConfig. IsLoaded follows whether the assigned list has items and gates
 * UploadCommand. FinalizeViewModel clears the list.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Helpers.ComHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Logger;
using garriTra.Models.Content;
using garriTra.Models.Helpers;
using garriTra.Models.Plugin;
using garriTra.Models.Tag;
using TagModel = garriTra.Models.Tag.TagModel;
using garriTra.Models.Upload;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Collections.ObjectModel;
using garriTra.Controls.Properties;

namespace garriTra.Controls.Models
{
    public abstract class UploaderViewModel : MetroFuncFlyoutModel
    {
        #region field
        private RelayCommand<TagItemModel> _changeTagCommand;
        private ObservableCollection<ConfigModel> _configModels;
        private bool _isLoaded;
        private ConfigModel _selectedConfigModel;
        private ObservableCollection<TagModel> _tagModel;
        private string _todoFolderPath;
        private UniformLayoutModel _uniformLayout;
        private RelayCommand _uploadCommand;
        private string _uploadDisplay;
        private UploadLimitResponseModel _uploadLimit;
        #endregion

        protected UploaderViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel) : base(dialogCoordinator, host, viewModel)
        {
            // The folder is set here so it already exists when ConfigModels is later assigned and
            // pushes it into each config.
            TodoFolderPath = DirectoryHelper.CreateTempDirectory();
        }

        public ContentType ResourceType { get; protected set; }

        #region property

        public UniformLayoutModel UniformLayout
        {
            get { return _uniformLayout; }
            set { Set(ref _uniformLayout, value); }
        }

        public string TodoFolderPath
        {
            get { return _todoFolderPath; }
            set { Set(ref _todoFolderPath, value); }
        }

        public bool IsLoaded
        {
            get => _isLoaded;
            set
            {
                // Set returns false for an unchanged value, so the command is only re-queried on a
                // real change; UploadCommand's CanExecute reads IsLoaded.
                if (!Set(ref _isLoaded, value))
                    return;

                UploadCommand?.RaiseCanExecuteChanged();
            }
        }

        public UploadLimitResponseModel UploadLimit
        {
            get => _uploadLimit;
            set
            {
                if (!Set(ref _uploadLimit, value))
                    return;

                string display = null;
                // A permission outside these four cases leaves UploadDisplay null.
                switch (value.Permission)
                {
                    case UploadPermission.NoPermission:
                        display = Resources.Uploader_NoPermission;
                        break;
                    case UploadPermission.HasSpace:
                        // The limit is cast to long and formatted with one decimal by
                        // GetSizeSuffix.
                        display = String.Format(Resources.Uploader_RemainingSpace, FileHelper.GetSizeSuffix((long)value.Limit, 1));
                        break;
                    case UploadPermission.Expired:
                        display = Resources.Uploader_AuthorizationExpired;
                        break;
                    case UploadPermission.Unlimited:
                        display = Resources.Uploader_UnlimitedSpace;
                        break;
                }

                UploadDisplay = display;
            }
        }

        public string UploadDisplay
        {
            get => _uploadDisplay;
            set => Set(ref _uploadDisplay, value);
        }

        public ObservableCollection<ConfigModel> ConfigModels
        {
            get
            {
                // Each read builds a new collection, so adding to or removing from the returned
                // one never touches _configModels; callers must skip the null padding slots.
                var configs = new List<ConfigModel>();

                var modelCount = 0;
                if (_configModels != null)
                {
                    modelCount = _configModels.Count;
                    configs.AddRange(_configModels);
                }

                // Rounds the count up to whole rows and pads to at least ItemsCount, e.g. 5 models
                // with 4 columns gives 8, and with ItemsCount 12 the result is 12, so 7 nulls are
                // appended. UniformLayout must be set before this getter is read.
                var itemCount = (int)Math.Ceiling((double)modelCount / UniformLayout.Columns) * UniformLayout.Columns;
                var max = Math.Max(UniformLayout.ItemsCount, itemCount);
                for (var i = modelCount; i < max; ++i)
                    configs.Add(null);

                return new ObservableCollection<ConfigModel>(configs);
            }

            set
            {
                if (!Set(ref _configModels, value))
                    return;

                // A null list gives false because a null count never compares greater than 0.
                IsLoaded = value?.Count > 0;

                //将TodoFolderPath传递给config
                if (_configModels == null)
                    return;

                foreach (var config in _configModels)
                    config.SetTodoFolder(TodoFolderPath);
            }
        }

        public ObservableCollection<TagModel> TagModels
        {
            get => _tagModel;
            set => Set(ref _tagModel, value);
        }

        /// <summary>
        /// 选中的ConfigModel
        /// </summary>
        public ConfigModel SelectedConfigModel
        {
            get => _selectedConfigModel;
            set
            {
                // Reference equality is used so handlers are only moved when a different instance
                // is selected.
                if (ReferenceEquals(value, _selectedConfigModel))
                    return;

                //反注册
                if (_selectedConfigModel != null)
                    foreach (var translation in _selectedConfigModel.Translations)
                        translation.PropertyChanged -= Translate_PropertyChanged;

                //注册事件，用于将所有的comtent同时修改名称
                if (value != null)
                    foreach (var translation in value.Translations)
                        translation.PropertyChanged += Translate_PropertyChanged;

                // The handlers are swapped before the field changes, so the old config's
                // translations are detached using the old reference.
                _selectedConfigModel = value;
                RaisePropertyChanged(nameof(SelectedConfigModel));
            }
        }
        #endregion

        #region command
        public RelayCommand<TagItemModel> ChangeTagCommand => _changeTagCommand ?? (_changeTagCommand = new RelayCommand<TagItemModel>(tag =>
        {
            // Reads through the padded getter; the null-conditional check drops the null slots.
            var configs = ConfigModels?.Where(config => config?.IsSelected == true);

            var configsList = configs?.ToList();
            if (configsList == null || configsList.Count == 0)
                return;

            // Toggle rule: if any selected config has the tag, it is removed from those that have
            // it; otherwise it is added to all of them. For example, with configs A{1} and B{} and
            // tag 1, A loses 1 and B is unchanged.
            if(configsList.SelectMany(config=>config.Tags)
                .Distinct()
                .Contains(tag.Id))
            {
                configsList.ForEach(config =>
                {
                    if (!config.Tags.Contains(tag.Id))
                        return;
                    config.Tags.Remove(tag.Id);
                    ContentHelper.SaveConfig(config, TodoFolderPath);
                });                
            }
            else
            {
                configsList.ForEach(config =>
                {
                    config.Tags.Add(tag.Id);
                    ContentHelper.SaveConfig(config, TodoFolderPath);
                });
            }
        }, false));

        public RelayCommand UploadCommand => _uploadCommand ?? (_uploadCommand = new RelayCommand(async () =>
        {          
            var exceptions = new List<Exception>();
            using (var tokenSource = new CancellationTokenSource())
            {
                var token = tokenSource.Token;
                await DialogCoordinator.ShowSimpleProgressAsync(ThisViewModel, Resources.Uploading, Resources.PleaseBePatient, async controller =>
                {
                    // Takes a snapshot without the null slots, so removing entries from
                    // _configModels during the loop does not disturb the iteration.
                    var configs = ConfigModels?.Where(config => config != null)?.ToList();
                    if (configs != null)
                    {
                        var count = configs.Count;

                        // Walks backwards and sets each config's group to Resource and saves it
                        // before uploading. With count 4, progress after i=3 is 0.25 and after i=0
                        // is 1.0.
                        for (var i = count - 1; i >= 0; --i)
                        {
                            var config = configs[i];
                            config.Group = ContentGroup.Resource;
                            ContentHelper.SaveConfig(config, TodoFolderPath);

                            try
                            {
                                await Session.UploadContent(config, TodoFolderPath, token);
                            }
                            catch (Exception e)
                            {
                                // A failed upload is recorded and the loop goes on with the
                                // remaining configs.
                                exceptions.Add(e);
                            }

                            // The config is removed whether its upload succeeded or failed.
                            _configModels?.Remove(config);
                            controller.SetProgress(1 - (double)i / count);
                        }

                        // Raised only after every config has been attempted, so all failures are
                        // reported together.
                        if (exceptions.Count > 0)
                            throw new AggregateException(exceptions);

                        // Makes the view re-read the padded list after the removals above.
                        RaisePropertyChanged(() => ConfigModels);
                    }
                }, nameof(DialogCoordinatorProgressHelper.ShowSimpleProgressAsync), tokenSource);
            }

            // The success message and the Messenger broadcast of this view model happen only when
            // no upload failed.
            if (exceptions.Count == 0)
            {
                await DialogCoordinator.ShowSimpleMessageAsync(ThisViewModel, String.Empty, Resources.Uploader_UploadSuccessfully);
                Messenger.Default.Send(this);
            }
        }, () => IsLoaded));
        #endregion

        #region method
        public override void FinalizeViewModel()
        {
            // Going through the setter also sets IsLoaded to false.
            ConfigModels = null;
            base.FinalizeViewModel();
        }

        /// <summary>
        /// Attached only to the selected config's translations; it copies a changed Title to the
        /// same language in every selected config.
        /// </summary>
        private void Translate_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var name = e.PropertyName;

            // Only title changes are copied to the other selected configs.
            if (name != nameof(TranslationModel.Title))
                return;

            var translation = sender as TranslationModel;

            // If the sender's own config is selected, it is included too and receives the same
            // value again.
            var configs = ConfigModels.Where(config => config?.IsSelected == true);

            // The new title is read from the sender by property name through the reflection
            // helper.
            var value = InvokeHelper.InvokeGetProperty<string>(translation, name, true);

            UpdateConfig(configs, translation?.Language, name, value);
        }

        private void UpdateConfig(IEnumerable<ConfigModel> configs, string language, string name, string value)
        {
            foreach (var config in configs)
            {
                // Translations are matched by language; a config without that language is skipped
                // and not saved.
                var translation = config.Translations?.FirstOrDefault(model => model.Language == language);

                if (translation == null)
                    continue;

                InvokeHelper.InvokeSetProperty(translation, name, value, true);
                ContentHelper.SaveConfig(config, TodoFolderPath);

                // The config's default translation gets the same value, set after the save.
                InvokeHelper.InvokeSetProperty(config.DefaultTranslationModel, name, value, true);
            }
        }
        #endregion
    }
}
