/*
 * A dialog view model that lists the animation effects found on a PowerPoint slide, lets the user
 * tick effects and choose a value type and a value-setting strategy, then previews and applies a
 * sequence of values to the ticked effects. Setting Slide triggers Refresh, which rebuilds
 * EffectInfos on the UI thread and groups it by EffectType. Changes to ticks, value type, selected
 * setting or that setting's own properties all run one async routine, which re-runs the preview
 * and recomputes _canApply. ApplyCommand reads _canApply as its CanExecute, so
 * RaiseCanExecuteChanged must follow each update.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.AnimationSequence.Helpers;
using garriTra.Plugins.AnimationSequence.Models;
using garriTra.Plugins.AnimationSequence.Properties;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Interop.PowerPoint;
using ValueType = garriTra.Plugins.AnimationSequence.Models.ValueType;

namespace garriTra.Plugins.AnimationSequence.ViewModels
{
    public class AnimationSequenceViewModel : MetroFuncDialogModel
    {
        #region Constructors

        [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
        public AnimationSequenceViewModel()
            : this(null, null, null)
        { }

        /// <summary>
        /// Builds the four value-setting view models once and lists them in ValueSettings in the
        /// order arithmetic, geometric, random, custom, which differs from the field order. The
        /// parameterless constructor passes null for all three base arguments.
        /// </summary>
        [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
        public AnimationSequenceViewModel(IDialogCoordinator dialogCoordinator, garriTra.Models.Plugin.IPluginHost host, IMetroDialogModel viewModel)
            : base(dialogCoordinator, host, viewModel)
        {
            // LoadSettings replaces ValueSettings with deserialized instances, after which these
            // fields are no longer the items in that collection.
            _arithmeticValueSettingViewModel = new ArithmeticValueSettingViewModel();
            _customValueSettingViewModel = new CustomValueSettingViewModel();
            _geometricValueSettingViewModel = new GeometricValueSettingViewModel();
            _randomValueSettingViewModel = new RandomValueSettingViewModel();

            _effectInfos = new ObservableCollection<EffectInfo>();
            _valueTypeType = typeof(ValueType);

            Header = Resources.RibbonButtonAnimationSequence_Label;
            ViewType = typeof(AnimationSequenceView);
            ValueSettings = new ObservableCollection<ValueSetting>
            {
                _arithmeticValueSettingViewModel,
                _geometricValueSettingViewModel,
                _randomValueSettingViewModel
                ,_customValueSettingViewModel
            };

            // The effect list starts empty, so help is shown first, matching the rule the
            // EffectInfos setter applies later.
            _isHelpVisible = true;
        }

        #endregion Constructors

        #region Fields

        private readonly ArithmeticValueSettingViewModel _arithmeticValueSettingViewModel;

        private readonly CustomValueSettingViewModel _customValueSettingViewModel;

        private readonly GeometricValueSettingViewModel _geometricValueSettingViewModel;

        private readonly RandomValueSettingViewModel _randomValueSettingViewModel;

        #endregion Fields

        #region Properties

        private bool _isHelpVisible;

        public bool IsHelpVisible
        {
            get { return _isHelpVisible; }

            set { Set(() => IsHelpVisible, ref _isHelpVisible, value); }
        }

        private bool _isAnimationVisible;

        public bool IsAnimationVisible
        {
            get { return _isAnimationVisible; }

            set { Set(() => IsAnimationVisible, ref _isAnimationVisible, value); }
        }

        private object _slide;

        public object Slide
        {
            get { return _slide; }

            set
            {
                // Set returns false when the same slide object is assigned again, so no reload
                // happens; RefreshCommand exists to force one.
                if (Set(() => Slide, ref _slide, value))
                {
                    Refresh(value);
                }
            }
        }

        private ObservableCollection<EffectInfo> _effectInfos;

        public ObservableCollection<EffectInfo> EffectInfos
        {
            get { return _effectInfos; }

            set
            {
                // Old items are detached before the swap so that ticking effects from a replaced
                // list no longer triggers previews here.
                if (_effectInfos != null)
                {
                    foreach (EffectInfo info in _effectInfos)
                    {
                        info.PropertyChanged -= EffectInfo_PropertyChanged;
                    }
                }

                if (Set(() => EffectInfos, ref _effectInfos, value))
                {
                    UpdateApplyCommandCanExecuteIfAllEffectInfosIsUnselectedAsync();
                }

                if (value != null)
                {
                    foreach (EffectInfo info in value)
                    {
                        info.PropertyChanged += EffectInfo_PropertyChanged;
                    }
                }

                // Help and animation panels are mutually exclusive: a null list counts as empty,
                // and value?.Count > 0 is false for null.
                IsHelpVisible = (value == null || value.Count == 0);
                IsAnimationVisible = (value?.Count > 0);
            }
        }

        private readonly Type _valueTypeType;

        public Type ValueTypeType => _valueTypeType;

        private ValueType _selectedValueType;

        public ValueType SelectedValueType
        {
            get { return _selectedValueType; }

            set
            {
                if (Set(() => SelectedValueType, ref _selectedValueType, value))
                {
                    UpdateApplyCommandCanExecuteIfAllEffectInfosIsUnselectedAsync();
                }
            }
        }

        private ObservableCollection<ValueSetting> _valueSettings;

        public ObservableCollection<ValueSetting> ValueSettings
        {
            get { return _valueSettings; }

            set { Set(() => ValueSettings, ref _valueSettings, value); }
        }

        private ValueSetting _selectedValueSetting;

        public ValueSetting SelectedValueSetting
        {
            get { return _selectedValueSetting; }

            set
            {
                // Detaching from the outgoing setting means edits to a setting that is no longer
                // selected do not re-run the preview.
                if (_selectedValueSetting != null)
                {
                    _selectedValueSetting.PropertyChanged -= SelectedValueSetting_PropertyChanged;
                }

                if (Set(() => SelectedValueSetting, ref _selectedValueSetting, value))
                {
                    UpdateApplyCommandCanExecuteIfAllEffectInfosIsUnselectedAsync();
                }

                if (value != null)
                {
                    value.PropertyChanged += SelectedValueSetting_PropertyChanged;
                }
            }
        }

        private bool _isSelectAllEffectInfos;

        public bool IsSelectAllEffectInfos
        {
            get { return _isSelectAllEffectInfos; }

            set
            {
                // Assigning the current value again returns early, so the items are not re-ticked.
                if (!Set(() => IsSelectAllEffectInfos, ref _isSelectAllEffectInfos, value))
                {
                    return;
                }

                // Each IsSelected change raises EffectInfo_PropertyChanged, so ticking N items
                // runs the preview-and-update routine N times.
                if (value)
                {
                    foreach (EffectInfo info in EffectInfos)
                    {
                        info.IsSelected = true;
                    }
                }
                else
                {
                    foreach (EffectInfo info in EffectInfos)
                    {
                        info.IsSelected = false;
                    }
                }
            }
        }

        #endregion Properties

        #region Commands

        private RelayCommand _refreshCommand;

        [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
        public RelayCommand RefreshCommand
        {
            get
            {
                // Created lazily on first access and reused afterwards.
                return _refreshCommand ?? (_refreshCommand = new RelayCommand(() =>
                {
                    Refresh(Slide);
                }));
            }
        }

        private RelayCommand _applyCommand;

        [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
        public RelayCommand ApplyCommand
        {
            get
            {
                // Apply runs inside a progress dialog; _canApply stays false until the update
                // routine has run at least once.
                return _applyCommand ?? (_applyCommand = new RelayCommand(async () =>
                {
                    await DialogCoordinator.ShowSimpleProgressAsync(
                        this,
                        Controls.Properties.Resources.Applying,
                        Controls.Properties.Resources.PleaseBePatient,
                        controller =>
                        {
                            AnimationSequenceHelper.Apply(EffectInfos, SelectedValueType);
                        });
                },
                () => _canApply));
            }
        }

        #endregion Commands

        #region Event Handlers

        private void ActiveWindow_SelectionChanged(Selection selection)
        {
            // Maps the active window's selection to its view slide; the Slide setter reloads only
            // when that slide object differs from the current one.
            Slide = SlideHelper.GetViewSlide(ActiveWindow);
        }

        private void EffectInfo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "IsSelected")
            {
                return;
            }

            // Writes the backing field rather than the property so the select-all setter's loop
            // does not run and re-tick every item. With three items, two ticked, ticking the third
            // makes All true, and the notification below checks the box without touching the
            // items.
            _isSelectAllEffectInfos = EffectInfos.All(info => info.IsSelected);

            RaisePropertyChanged(() => IsSelectAllEffectInfos);

            UpdateApplyCommandCanExecuteIfAllEffectInfosIsUnselectedAsync();
        }

        private void SelectedValueSetting_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any property change on the selected setting, such as its step values, re-runs the
            // preview and re-evaluates Apply.
            UpdateApplyCommandCanExecuteIfAllEffectInfosIsUnselectedAsync();
        }

        private bool _canApply;

        /// <summary>
        /// Async void, so it is fire-and-forget for callers. It previews with the current value
        /// type and setting, then enables Apply only if at least one effect is ticked. For example,
        /// with every effect unticked, Any returns false and Apply is disabled.
        /// </summary>
        [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
        private async void UpdateApplyCommandCanExecuteIfAllEffectInfosIsUnselectedAsync()
        {
            await DialogCoordinator.ShowSimpleMessageAsync(
                this,
                () =>
                {
                    AnimationSequenceHelper.Preview(EffectInfos, SelectedValueType, SelectedValueSetting);

                    _canApply = EffectInfos.Any(info => info.IsSelected);

                    // Makes the bound command re-query its CanExecute delegate, which reads
                    // _canApply.
                    ApplyCommand.RaiseCanExecuteChanged();
                });
        }

        [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
        private void SaveSettings()
        {
            // Persists the selected value type, the selected setting's Type and every setting as
            // JSON under the "UserSettings" key.
            SettingsHelper.SaveJsonSetting(
                Settings.Default,
                "UserSettings",
                new UserSettings(
                    SelectedValueType,
                    SelectedValueSetting.Type,
                    ValueSettings),
                true);
        }

        [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
        private void LoadSettings()
        {
            UserSettings settings = SettingsHelper.LoadJsonSetting<UserSettings>(
                Settings.Default,
                "UserSettings",
                true);

            // The value type is set first. The collection is replaced next, so the selected
            // setting is one of the new instances. It is matched by Type; FirstOrDefault yields
            // null when no setting matches, and the setter then subscribes to nothing.
            SelectedValueType = settings.ValueType;

            ValueSettings = new ObservableCollection<ValueSetting>(settings.ValueSettings);
            SelectedValueSetting = ValueSettings.FirstOrDefault(setting =>
                setting.Type == settings.ValueSettingType);
        }

        [SuppressMessage("ReSharper", "ExplicitCallerInfoArgument")]
        private async void Refresh(object slide)
        {
            await DialogCoordinator.ShowSimpleProgressAsync(
                this,
                Controls.Properties.Resources.Loading,
                Controls.Properties.Resources.PleaseBePatient,
                controller =>
                {
                    // CheckBeginInvokeOnUI runs the work directly on the UI thread, or queues it
                    // there from another thread, because the collection and its view are bound to
                    // the UI.
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        // Clears the select-all box through the field, so the setter does not loop
                        // over the outgoing items.
                        _isSelectAllEffectInfos = false;
                        RaisePropertyChanged(() => IsSelectAllEffectInfos);

                        IEnumerable<EffectInfo> infos = AnimationSequenceHelper.GetEffectInfos(slide);

                        // Assigning through the property rewires item handlers, updates the help
                        // and animation visibility, and re-runs the preview.
                        EffectInfos = new ObservableCollection<EffectInfo>(infos);

                        // Each refresh creates a new collection with its own default view, so
                        // exactly one EffectType grouping is added to each view.
                        CollectionViewSource.GetDefaultView(EffectInfos).GroupDescriptions.Add(new PropertyGroupDescription("EffectType"));
                    });
                });
        }

        #endregion Event Handlers
    }
}
