/*
 * Backs a dialog that edits and previews PowerPoint guide layouts kept as named presets.
 * LoadSettings builds the preset list from built-in defaults plus stored custom presets, reselects
 * the preset saved in the active presentation's tags, and subscribes to edits of
 * CurrentGuidesSetting. Choosing a preset copies its values into CurrentGuidesSetting. Each edit
 * flows through SelectedGuidesSetting_PropertyChanged back into a custom preset and on to
 * RefreshPreview, which writes the guides into the slide masters and/or the presentation. The save
 * commands persist named custom presets as JSON, and a two-pass closing handshake offers a save
 * before a window with unsaved changes closes.
 */
namespace garriTra.Plugins.UniformGuides.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using garriTra.Helpers;
    using garriTra.Helpers.ApplicationHelper;
    using garriTra.Helpers.SettingsHelper;
    using garriTra.Helpers.SlideHelper;
    using garriTra.Models;
    using garriTra.Plugins.UniformGuides.Models;
    using garriTra.Plugins.UniformGuides.Properties;
    using garriTra.Theme.Extensions.Helpers;
    using garriTra.Theme.Extensions.Models;
    
    using MahApps.Metro.Controls.Dialogs;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.PowerPoint;
    using MvvmCross;
    using MvvmCross.Commands;
    using MvvmCross.Navigation;
    
    using Newtonsoft.Json;
    
    public class UniformGuidesViewModel : MetroFuncDialogModel
    {               
        /// <summary>
        /// Tag name under which FinalizeViewModel stores the selected preset as JSON in the
        /// presentation, and from which LoadSettings reads it back.
        /// </summary>
        private static readonly string GuidesSettingTagKey = "lorneRix.GuidesSetting";

        private IMvxCommand _addGuidesSetting;
        
        private GuidesSetting _currentGuidesSetting;
        
        private IMvxCommand _editGuidesSetting;
                              
        private ObservableCollection<GuidesSettingsWithName> _guidesSettings;
        
        /// <summary>
        /// True only while the SelectedGuidesSetting setter copies a preset into
        /// CurrentGuidesSetting, so that SelectedGuidesSetting_PropertyChanged ignores
        /// notifications raised by that copy rather than treating them as user edits.
        /// </summary>
        private bool _ignoreSetSetting;
       
        private bool _isCenterGuidesVisible;

        private bool _isMasterGuides;

        private bool _isNormalGuides;

        private bool _isNotSaved;

        private bool _isSupport;

        private IMvxCommand _resetCurrentGuidesSetting;
        
        private IMvxCommand<CancelEventArgs> _windowClosingCommand;

        /// <summary>
        /// Set when the first close attempt with unsaved changes is cancelled. While it is set,
        /// SaveGuidesSetting asks for confirmation, and the next closing event is let through and
        /// clears it.
        /// </summary>
        private bool _windowClosingConfirmation;
        
        private IMvxCommand _deleteGuidesSetting;
        
        private IMvxCommand _saveGuidesSetting;
        
        private GuidesSettingsWithName _selectedGuidesSetting;

        private readonly GuidesFactory _factory;

        /// <summary>
        /// Both guide targets and support start enabled. CurrentGuidesSetting is an empty
        /// placeholder until LoadSettings replaces it with the instance the change handler is
        /// attached to.
        /// </summary>
        public UniformGuidesViewModel()
        {
            _isMasterGuides = true;
            _isNormalGuides = true;
            _isSupport = true;
            Header = Resources.RibbonButtonUniformGuides_Label;
            _factory = new GuidesFactory();
            _currentGuidesSetting = new GuidesSetting();
        }

        public bool IsSupport
        {
            get => _isSupport;
            set => SetProperty(ref _isSupport, value);
        }
        
        
        /// <summary>
        /// User not saved current setting.
        /// </summary>
        public bool IsNotSaved
        {
            get => _isNotSaved;
            set => SetProperty(ref _isNotSaved, value);
        }

        /// <summary>
        /// Has no backing field, so RefreshCommand raises its change notification whenever the
        /// selection or the commands are refreshed.
        /// </summary>
        public bool IsEditable => SelectedGuidesSetting != null && SelectedGuidesSetting.Kind == Kind.Custom;

        public ObservableCollection<GuidesSettingsWithName> GuidesSettings
        {
            get => _guidesSettings;
            set => SetProperty(ref _guidesSettings, value);
        }

        public GuidesSettingsWithName SelectedGuidesSetting
        {
            get => _selectedGuidesSetting;
            set
            {
                // The copy and refresh below run even when the same preset is assigned again. Code
                // elsewhere relies on this, using a self-assignment to reload values into
                // CurrentGuidesSetting.
                SetProperty(ref _selectedGuidesSetting, value);

                // A null selection leaves CurrentGuidesSetting holding whatever values it had
                // before.
                if (value == null)
                {
                    return;
                }
                _ignoreSetSetting = true;
                // Copies into the existing instance instead of replacing it, so the
                // PropertyChanged subscription made in LoadSettings stays attached.
                CurrentGuidesSetting.CopyFrom(value.GuidesSetting);
                _ignoreSetSetting = false;
                RefreshCommand();
                RefreshPreview();
            }
        }

        public GuidesSetting CurrentGuidesSetting
        {
            get => _currentGuidesSetting;
            set => SetProperty(ref _currentGuidesSetting, value);
        }
        
        public bool IsCenterGuidesVisible
        {
            get => _isCenterGuidesVisible;
            set
            {
                // Refreshes the preview only when the value actually changes.
                if (!SetProperty(ref _isCenterGuidesVisible, value))
                {
                    return;
                }

                RefreshPreview();
            }
        }

        public bool IsNormalGuides
        {
            get => _isNormalGuides;
            set
            {
                // Switching off when already off does nothing. Switching on always re-applies the
                // preview, even if it was already on. Switching off removes the presentation's own
                // guides.
                if (!value && !_isNormalGuides)
                {
                    return;
                }

                SetProperty(ref _isNormalGuides, value);
                
                if (value)
                {
                    RefreshPreview();
                }
                else
                {
                    GuidesHelper.RemoveGuides(GetNormalGuides());
                }
            }
        }

        public bool IsMasterGuides
        {
            get => _isMasterGuides;
            set
            {
                // Same rules as IsNormalGuides, but switching off clears the guides of every
                // design's slide master.
                if (!value && !_isMasterGuides)
                {
                    return;
                }

                SetProperty(ref _isMasterGuides, value);
                
                if (!value)
                {
                    GuidesHelper.RemoveGuides(GetMasterGuides());
                }
                else
                {
                    RefreshPreview();
                }
            }
        }

        public IMvxCommand AddGuidesSettingCommand
        {
            get
            {
                return _addGuidesSetting ?? (_addGuidesSetting = new MvxAsyncCommand(async () =>
                    {
                        string name = await this.ShowInputAsyncEx(Resources.UniformGuides_AddTitle,
                            Resources.UniformGuides_AddMessage,
                            new MetroDialogSettings()
                            {
                                CancellationToken = CancellationTokenSource.Token,
                                DefaultText = Resources.UniformGuides_Custom
                            });

                        // A cancelled dialog yields null and a blank entry yields empty text, and
                        // both abort without adding anything.
                        name = name?.Trim();

                        if (string.IsNullOrWhiteSpace(name))
                        {
                            return;
                        }

                        // The new preset starts from the selected preset's values and becomes the
                        // selection. SaveSettings then persists it, because it already has a name.
                        AddCustomGuides(name);
                        SaveSettings();
                    }, 
                    () =>
                    {
                        // Blocked while there are unsaved edits or while the unnamed working
                        // preset is selected, so that a preset with pending changes can't be
                        // copied.
                        return SelectedGuidesSetting != null && !IsNotSaved && SelectedGuidesSetting.Name != null;
                    }));
            }
        }

        
        public IMvxCommand EditGuidesSettingCommand 
        {
            get
            {
                return _editGuidesSetting ?? (_editGuidesSetting = new MvxAsyncCommand(async () =>
                    {
                        string name = await this.ShowInputAsyncEx(Resources.UniformGuides_AddTitle,
                            Resources.UniformGuides_AddMessage,
                            new MetroDialogSettings()
                            {
                                CancellationToken = CancellationTokenSource.Token,
                                DefaultText = SelectedGuidesSetting.Name
                            });

                        name = name?.Trim();

                        if (string.IsNullOrWhiteSpace(name))
                        {
                            return;
                        }

                        SelectedGuidesSetting.Name = name;
                        
                        // Sets the field without a notification. SaveSettings then recomputes
                        // IsNotSaved from the presets' IsSettingChanged.
                        _isNotSaved = true;
                        SaveSettings();
                    }, 
                    () =>
                    {
                        // Only custom presets can be renamed or deleted. Default presets are never
                        // changed in place.
                        return SelectedGuidesSetting != null && SelectedGuidesSetting.Kind == Kind.Custom;
                    }));
            }
        }
        
        public IMvxCommand DeleteGuidesSettingCommand
        {
            get
            {
                return _deleteGuidesSetting ?? (_deleteGuidesSetting = new MvxAsyncCommand(async () =>
                    {
                        var result = await this.ShowMessageAsyncEx(Resources.UniformGuides_DeleteTitle,
                         Resources.UniformGuides_DeleteMessage, MessageDialogStyle.AffirmativeAndNegative);
                        
                        if(result == MessageDialogResult.Affirmative)
                        {
                            var index = GuidesSettings.IndexOf(SelectedGuidesSetting);

                            GuidesSettings.Remove(SelectedGuidesSetting);

                            // Selects the previous neighbour, or the same index when the first
                            // entry was removed, which now holds the following preset. For
                            // example, deleting index 3 selects index 2, and deleting index 0
                            // selects the new index 0.
                            var selectIndex = index - 1 < 0 ? index:  index- 1;
                            SelectedGuidesSetting = GuidesSettings[selectIndex];
                            
                            _isNotSaved = true;
                            
                            SaveSettings();

                            RefreshCommand();
                        }
                        
                    }, 
                    () =>
                    {
                        return SelectedGuidesSetting != null && SelectedGuidesSetting.Kind == Kind.Custom;
                    }));
            }
        }

        public IMvxCommand SaveGuidesSettingCommand
        {
            get
            {
                return _saveGuidesSetting ?? (_saveGuidesSetting = new MvxAsyncCommand(SaveGuidesSetting, 
                    () =>
                    {
                        // Enabled when a non-default preset has pending unsaved changes, or when
                        // the selected preset's values differ from its stored ones.
                        return SelectedGuidesSetting != null
                               && (IsNotSaved && SelectedGuidesSetting.Kind != Kind.Default || SelectedGuidesSetting.IsSettingChanged);
                    }));
            }
        }
        
        public IMvxCommand ResetCurrentGuidesSettingCommand
        {
            get => _resetCurrentGuidesSetting ?? (_resetCurrentGuidesSetting = new MvxCommand(() =>
            {
                // The entry's previous values are put back through the setter, which copies them
                // into CurrentGuidesSetting without the handler recording the reset as an edit.
                SelectedGuidesSetting.GuidesSetting = SelectedGuidesSetting.OldGuidesSetting.Clone();
                // Other presets may still hold changes, so the flag is recomputed over the whole
                // list rather than simply cleared.
                IsNotSaved = GuidesSettings.Any(t => t.IsSettingChanged);
                // Reassigns the same preset so that the setter copies the restored values into
                // CurrentGuidesSetting and refreshes the preview and commands.
                SelectedGuidesSetting = SelectedGuidesSetting;
            }));
        }
        
        public IMvxCommand<CancelEventArgs> WindowClosingCommand
        {
            get => _windowClosingCommand ?? (_windowClosingCommand = new MvxCommand<CancelEventArgs>(g =>
            {
                // With nothing unsaved, the window closes at once.
                if (!IsNotSaved)
                {
                    return;
                }
                
                // First attempt: the close is cancelled and OnClosing is queued on the main thread
                // to run the save prompt. When OnClosing closes the window, the second closing
                // event takes the else branch, which clears the flag and lets the close proceed.
                if (!_windowClosingConfirmation)
                {
                    g.Cancel = true;
                    _windowClosingConfirmation = true;
                    AsyncDispatcher.ExecuteOnMainThreadAsync(OnClosing);
                }
                else
                {
                    _windowClosingConfirmation = false;
                }
            }));
        }
        
        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            // Presets are loaded only when the reported application version is at least 15.
            // Otherwise GuidesSettings stays null.
            IsSupport = VersionHelper.GetVersion(Application) >= 15;
            
            if (_isSupport)
            {
                LoadSettings();
            }
        }
        
        public override Task FinalizeViewModel()
        {
            // Stores the selected preset in the presentation so that LoadSettings can reselect it
            // the next time the dialog opens. This is skipped when there is no active
            // presentation.
            ActivePresentation?.Tags.Add(GuidesSettingTagKey, JsonConvert.SerializeObject(SelectedGuidesSetting));
           
            return base.FinalizeViewModel();
        }
        
        // Methods
        
        private async Task SaveGuidesSetting()
        {
            // Does nothing unless some preset reports IsNotSaved.
            if (!GuidesSettings.Any(p => p.IsNotSaved))
            {
                return;
            }

            // Closing path: asks whether to save everything that is pending. Otherwise only the
            // selected preset is saved.
            if (_windowClosingConfirmation)
            {
                var result = await this.ShowMessageAsyncEx(Resources.UniformGuides_SaveTitle, Resources.UniformGuides_SaveMessage, MessageDialogStyle.AffirmativeAndNegative);

                // The dialog was dismissed without a choice. Clearing the flag makes OnClosing
                // skip the close, so the window stays open.
                if (!result.HasValue && _windowClosingConfirmation)
                {
                    _windowClosingConfirmation = false;
                    return;
                }

                // A negative answer returns with the flag still set, so OnClosing closes the
                // window without saving.
                if (result != MessageDialogResult.Affirmative)
                {
                    return;
                }

                // User add, but not set name.
                var unSaveGuides = GuidesSettings.FirstOrDefault(p => string.IsNullOrWhiteSpace(p.Name));
                // Only a preset whose name is null (the unnamed working preset) gets a name
                // prompt. Cancelling it abandons the whole save, so the window does not close
                // without saving.
                if (unSaveGuides != null && unSaveGuides.Name == null)
                {
                    var name = await this.ShowInputAsyncEx(Resources.UniformGuides_AddTitle,
                        Resources.UniformGuides_AddMessage,
                        new MetroDialogSettings()
                        {
                            CancellationToken = CancellationTokenSource.Token,
                            DefaultText = Resources.UniformGuides_Custom
                        });

                    if (string.IsNullOrWhiteSpace(name?.Trim()))
                    {
                        return;
                    }
                    
                    _isNotSaved = true;
                    
                    unSaveGuides.Name = name;
                    unSaveGuides.Save();
                }

                // Save every named setting that was changed.
                foreach (var guide in GuidesSettings.Where(t => t.IsSettingChanged && !string.IsNullOrEmpty(t.Name)))
                {
                    guide.Save();
                }
            }
            // User change setting
            else
            {
                // Direct save: an unnamed selected preset must be given a name first, and a blank
                // or cancelled name aborts before anything is persisted.
                if (SelectedGuidesSetting?.Name == null)
                {
                    var name = await this.ShowInputAsyncEx(Resources.UniformGuides_AddTitle,
                        Resources.UniformGuides_AddMessage,
                        new MetroDialogSettings()
                        {
                            CancellationToken = CancellationTokenSource.Token,
                            DefaultText = Resources.UniformGuides_Custom
                        });

                    name = name?.Trim();

                    if (string.IsNullOrWhiteSpace(name))
                    {
                        return;
                    }
                    
                    _isNotSaved = true;
                    SelectedGuidesSetting.Name = name;
                }
                
                SelectedGuidesSetting?.Save();
            }
            
            // Writes the named custom presets to the settings store and recomputes IsNotSaved,
            // then re-evaluates the commands that depend on it.
            SaveSettings();
            RefreshCommand();
        }

        private async Task OnClosing()
        {
            await SaveGuidesSetting();

            // Still set only if the user answered the save prompt, whether or not saving went
            // ahead. The navigation close raises the closing event again, and WindowClosingCommand
            // lets it pass.
            if (_windowClosingConfirmation)
            {
                await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Close(this);
            }
        }
        
        private void AddCustomGuides(string name = null)
        {
            // Gets a fresh GUID id and starts from the selected preset's values. When called
            // without a name, it creates the unnamed working preset that the change handler later
            // finds by its null name.
            var custom = new GuidesSettingsWithName(Guid.NewGuid().ToString(), name, Kind.Custom,
                SelectedGuidesSetting.GuidesSetting);

            GuidesSettings.Add(custom);
            // Selecting it copies its values into CurrentGuidesSetting through the setter.
            SelectedGuidesSetting = custom;

            _isNotSaved = true;
        }

        private void SelectedGuidesSetting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // User set the setting directly from other, without change.
            if (_ignoreSetSetting)
            {
                return;
            }
            // Change notifications carrying these two names don't mark the preset as edited.
            if (e.PropertyName == nameof(IsMasterGuides)
                || e.PropertyName == nameof(IsCenterGuidesVisible))
            {
                return;
            }

            // A custom preset takes a snapshot of the edited values directly.
            if (SelectedGuidesSetting?.Kind == Kind.Custom)
            {
                SelectedGuidesSetting.GuidesSetting = CurrentGuidesSetting.Clone();
            }

            IsNotSaved = true;
            // Default presets stay unchanged. Edits move to the unnamed working preset instead,
            // reusing it if it exists or creating it if not.
            if (SelectedGuidesSetting.Kind == Kind.Default)
            {
                var u = GuidesSettings.FirstOrDefault(t => t.Name == null);
                if (u != null)
                {
                    // The existing working preset takes the edited values and becomes the
                    // selection, and the setter copies the same values back into
                    // CurrentGuidesSetting.
                    u.GuidesSetting = CurrentGuidesSetting.Clone();
                    SelectedGuidesSetting = u;
                }
                else
                {
                    // The snapshot is taken before AddCustomGuides, because selecting the new
                    // preset copies the default's values into CurrentGuidesSetting and would
                    // overwrite the edit. The next two lines put the edit back on the new preset
                    // and reload it.
                    var edited = CurrentGuidesSetting.Clone();
                    AddCustomGuides();
                    SelectedGuidesSetting.GuidesSetting = edited;
                    SelectedGuidesSetting = SelectedGuidesSetting;
                }
            }
            
            RefreshPreview();
            RefreshCommand();
        }

        private void RefreshCommand()
        {
            // Re-evaluates every command's CanExecute after the selection or the saved state
            // changes.
            AddGuidesSettingCommand.RaiseCanExecuteChanged();
            
            EditGuidesSettingCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged(nameof(IsEditable));
            
            DeleteGuidesSettingCommand.RaiseCanExecuteChanged();
            
            SaveGuidesSettingCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// async void, so callers don't wait for it. Failures are handled by Try under the given
        /// message.
        /// </summary>
        private async void RefreshPreview()
        {
            await this.Try(() =>
            {
                // Guide display is switched on so that the preview is visible.
                Application.DisplayGuides = MsoTriState.msoTrue;
                var guides = EnumerateOneOrBothGuides();
                var size = SlideSizeHelper.GetSlideSize(ActivePresentation);
                // Writes the current setting into every enabled guide collection, scaled to the
                // presentation's slide size.
                _factory.Refresh(guides, CurrentGuidesSetting, IsCenterGuidesVisible, size);

                return Task.CompletedTask;

            }, "fail to apply guides");

        }

        /// <summary>
        /// Lazily yields the master guide collections first and the presentation's own guides
        /// second, covering only the targets currently switched on.
        /// </summary>
        private IEnumerable<IEnumerable<Guides>> EnumerateOneOrBothGuides()
        {
            if (IsMasterGuides)
            {
                yield return GetMasterGuides();
            }

            if (IsNormalGuides)
            {
                yield return GetNormalGuides();
            }
        }

        private IEnumerable<Guides> GetMasterGuides()
        {
            // Produces one Guides collection per design, taken from that design's slide master.
            foreach (Design design in ActivePresentation.Designs.OfType<Design>())
            {
                yield return (Guides)design.SlideMaster.Guides;
            }
        }

        private IEnumerable<Guides> GetNormalGuides()
        {
            yield return (Guides)ActivePresentation.Guides;
        }

        public void LoadSettings()
        {
            var defaultGuidesSettings = DefaultGuidesSetting.Value();
            // Stored presets are read from the same "UniformGuidesSetting" key that SaveSettings
            // writes. Only those of Custom kind are kept below, so built-in defaults always come
            // from DefaultGuidesSetting.
            var storeGuidesSettings = SettingsHelper.LoadJsonSetting(UniformGuides.Properties.Settings.Default,
                "UniformGuidesSetting", false,  new List<GuidesSettingsWithName>());
            
            GuidesSettings = new ObservableCollection<GuidesSettingsWithName>(defaultGuidesSettings.Concat(storeGuidesSettings.Where(t=> t.Kind== Kind.Custom)));

            // A missing tag or unparsable JSON leaves the tag null, and a blank preset is selected
            // instead.
            var tagStr = ActivePresentation?.Tags[GuidesSettingTagKey];
            GuidesSettingsWithName tag = null;

            if(tagStr != null && !string.IsNullOrWhiteSpace(tagStr))
            {   
                try
                {
                    tag = JsonConvert.DeserializeObject<GuidesSettingsWithName>(tagStr);
                }
                catch { }
            }

            // Matches the tagged preset by id or by equal values. If nothing matches, a new preset
            // rebuilt from the tag's name and values is used. A tag whose name is null therefore
            // becomes the unnamed working preset.
            var selectedGuide = tag != null ? (GuidesSettings.FirstOrDefault(t => t.Id == tag.Id || t.GuidesSetting.Equals(tag.GuidesSetting)) 
                ?? new  GuidesSettingsWithName()
                {
                    Name = tag.Name,
                    GuidesSetting = tag.GuidesSetting
                }) : new GuidesSettingsWithName();
            
            // Adds the selection to the list only when its id isn't already there, so a matched
            // preset is not duplicated.
            if (GuidesSettings.All(t => t.Id != selectedGuide.Id))
            {
                GuidesSettings.Add(selectedGuide);
            }

            SelectedGuidesSetting = selectedGuide;
            
            // Replaces the constructor's placeholder with a clone of the selected values. The
            // handler is attached only after this, so loading is never recorded as an edit.
            CurrentGuidesSetting = SelectedGuidesSetting.GuidesSetting.Clone();

            CurrentGuidesSetting.PropertyChanged += SelectedGuidesSetting_PropertyChanged;

            RaisePropertyChanged(() => SelectedGuidesSetting);
            RaisePropertyChanged(() => CurrentGuidesSetting);
            
            RefreshPreview();
        }

        private void SaveSettings()
        {
            // Only named custom presets are persisted. The unnamed working preset and the defaults
            // are never written.
            SettingsHelper.SaveJsonSetting(UniformGuides.Properties.Settings.Default, "UniformGuidesSetting", GuidesSettings.Where(t=> t.Kind== Kind.Custom && !string.IsNullOrWhiteSpace(t.Name)), false);

            IsNotSaved =  GuidesSettings.Any(t => t.IsSettingChanged);
        }
    }

}
