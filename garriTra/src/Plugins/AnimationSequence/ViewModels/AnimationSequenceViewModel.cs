/*
 * Lists the animation effects of the slide shown in the PowerPoint window, grouped into the main
 * sequence and numbered interactive sequences, and previews a delay or duration value for the ones
 * the user selects. A window selection change sets Slide, which rebuilds Animations on the main
 * thread. Changing the value kind, the chosen value setting, one of that setting's properties, or
 * the Animations instance reruns Preview at once. Selection changes pass through a Subject, are
 * throttled and are replayed on the dispatcher. Apply calls each item's Apply and then stores the
 * choices as JSON user settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using garriTra.Plugins.AnimationSequence.Models;
using garriTra.Themes.Core.Controls.DialogWindows;
using garriTra.Themes.Extensions.Helpers;
using garriTra.Themes.Extensions.Models;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Commands;
using System.Collections.Specialized;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Data;
using garriTra.Helpers.SettingsHelper;
using Microsoft.Office.Interop.PowerPoint;
using Vanara.Extensions.Reflection;

namespace garriTra.Plugins.AnimationSequence.ViewModels
{
    public class AnimationSequenceViewModel : MetroFuncDialogModel
    {
        /// <summary>
        /// A burst of selection changes closer together than 50 ms yields one preview. For example,
        /// five items selected in one sweep raise five events, and Preview runs once, 50 ms after
        /// the last.
        /// </summary>
        private static readonly TimeSpan ThrottleInterval = TimeSpan.FromMilliseconds(50);
        private readonly ArithmeticValueSettingViewModel _arithmeticValueSetting;
        private readonly CustomValueSettingViewModel _customValueSetting;
        private readonly GeometricValueSettingViewModel _geometricValueSetting;
        /// <summary>
        /// Carries SelectedAnimations change events into the throttled preview pipeline built in
        /// the constructor.
        /// </summary>
        private readonly Subject<NotifyCollectionChangedEventArgs> _mSubject;
        private readonly RandomValueSettingViewModel _randomValueSetting;
        private ObservableCollection<AnimationItem> _animations = new ObservableCollection<AnimationItem>();
        private IMvxCommand _applyCommand;
        private IMvxCommand _refreshCommand;
        private ObservableCollection<AnimationItem> _selectedAnimations = new ObservableCollection<AnimationItem>();
        private ValueKind _selectedValueKind;
        private ValueSetting _selectedValueSetting;
        private object _slide;
        private ObservableCollection<ValueSetting> _valueSettings;
        private readonly Type _valueKindType = typeof(ValueKind);

        public AnimationSequenceViewModel()
        {
            _arithmeticValueSetting = new ArithmeticValueSettingViewModel();
            _customValueSetting = new CustomValueSettingViewModel();
            _geometricValueSetting = new GeometricValueSettingViewModel();
            _randomValueSetting = new RandomValueSettingViewModel();

            Title = "动画衔接工具";

            // This default list is replaced by the stored list when LoadSettings runs in
            // InitializeViewModel.
            _valueSettings = new ObservableCollection<ValueSetting>
            {
                _arithmeticValueSetting,
                _geometricValueSetting,
                _randomValueSetting,
                _customValueSetting
            };

            _mSubject = new Subject<NotifyCollectionChangedEventArgs>();
            // Throttle emits from a timer thread, so ObserveOnDispatcher moves Preview back onto
            // the UI dispatcher before it touches bound items. The event args are ignored by
            // Preview.
            _mSubject
                .Throttle(ThrottleInterval)
                .ObserveOnDispatcher()
                .Subscribe(Preview);
        }

        public bool IsEditorVisible
        {
            // This has no backing field, so the Animations setter raises its change notification
            // by hand.
            get { return Animations.Count > 0; }
        }

        public object Slide
        {
            get { return _slide; }
            set
            {
                // Reloads only when the slide reference changes, so reselecting on the same slide
                // keeps the list; RefreshCommand forces a reload.
                if (!SetProperty(ref _slide, value)) return;
                Refresh(value);
            }
        }

        public ObservableCollection<AnimationItem> Animations
        {
            get { return _animations; }
            set
            {
                // Preview runs only for a new collection instance, but IsEditorVisible is
                // re-raised on every assignment.
                if (SetProperty(ref _animations, value))
                {
                    Preview();
                }

                RaisePropertyChanged(nameof(IsEditorVisible));
            }
        }

        public ObservableCollection<AnimationItem> SelectedAnimations
        {
            get { return _selectedAnimations; }
            set { SetProperty(ref _selectedAnimations, value); }
        }

        public Type ValueKindType
        {
            get { return _valueKindType; }
        }

        public ValueKind SelectedValueKind
        {
            get { return _selectedValueKind; }
            set
            {
                if (!SetProperty(ref _selectedValueKind, value)) return;
                Preview();
            }
        }

        public ObservableCollection<ValueSetting> ValueSettings
        {
            get { return _valueSettings; }
            set { SetProperty(ref _valueSettings, value); }
        }

        public ValueSetting SelectedValueSetting
        {
            get { return _selectedValueSetting; }
            set
            {
                // Detaching before the swap stops edits on the old setting from triggering
                // previews. Assigning the same setting again removes the handler and adds it back,
                // so it is never attached twice.
                if (_selectedValueSetting != null)
                    _selectedValueSetting.PropertyChanged -= PropertyChanged_ValueSetting;
                if (SetProperty(ref _selectedValueSetting, value)) Preview();
                if (value != null)
                    value.PropertyChanged += PropertyChanged_ValueSetting;
            }
        }

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            LoadSettings();

            // 跟随选择: the list follows the slide of the window's selection, the preview follows
            // the selected animations.
            SelectedAnimations.CollectionChanged += Notifier;
            // Without an Application, the list is loaded once below and does not follow later
            // selection changes.
            if (Application != null) Application.WindowSelectionChange += OnWindowSelectionChange;
            // Loads the initial slide. With no active window, Slide becomes null and the list is
            // empty.
            OnWindowSelectionChange(null);
        }

        public override async Task FinalizeViewModel()
        {
            SelectedAnimations.CollectionChanged -= Notifier;
            if (Application != null) Application.WindowSelectionChange -= OnWindowSelectionChange;
            await base.FinalizeViewModel();
        }

        private void LoadSettings()
        {
            // Falls back to a new UserSettings when nothing has been stored yet.
            var userSettings = Properties.Settings.Default.GetJsonSetting(nameof(UserSettings), true, new UserSettings());

            SelectedValueKind = userSettings.ValueKind;

            ValueSettings = new ObservableCollection<ValueSetting>(userSettings.ValueSettings);

            // Picks the first stored setting whose Kind matches the saved one. This is null when
            // none matches, and SaveSettings then writes nothing.
            SelectedValueSetting = ValueSettings.FirstOrDefault(setting => setting.Kind == userSettings.ValueSettingKind);
        }

        private void SaveSettings()
        {
            if (SelectedValueSetting == null) return;

            Properties.Settings.Default.SetJsonSetting(nameof(UserSettings),
                new UserSettings(SelectedValueKind, SelectedValueSetting.Kind, ValueSettings), true);
        }

        /// <summary>
        /// Apply's enabled state updates immediately, while the preview waits for the throttle.
        /// </summary>
        private void Notifier(object sender, NotifyCollectionChangedEventArgs args)
        {
            ApplyCommand.RaiseCanExecuteChanged();
            _mSubject.OnNext(args);
        }

        private void OnWindowSelectionChange(Selection selection)
        {
            Slide = ActiveWindow?.View.Slide;
        }

        #region Iterator Pattern

        /// <summary>
        /// This is async void, so the caller cannot await it or observe its exceptions. Errors are
        /// left to Try, which logs them.
        /// </summary>
        async void Refresh(object slideObj)
        {
            await this.Try(async () =>
            {
                // Both the collection and its grouped view are created on the main thread, where
                // the bound view expects them.
                await Mvx.IoCProvider.Resolve<IMvxMainThreadAsyncDispatcher>().ExecuteOnMainThreadAsync(() =>
                {
                    // This assignment fires the Animations setter, which starts a preview and
                    // updates IsEditorVisible.
                    Animations = new ObservableCollection<AnimationItem>(TraversingAnimations(slideObj));
                    // Each refresh creates a new collection and so a new default view, so the
                    // group description is added once per view.
                    CollectionViewSource.GetDefaultView(Animations).GroupDescriptions.Add(new PropertyGroupDescription(nameof(AnimationItem.Group)));
                }, true);
            }, "加载动画");
        }

        IEnumerable<AnimationItem> TraversingAnimations(object slideObj)
        {
            if (slideObj == null) yield break;
            // The slide arrives as an object, so its TimeLine is read through reflection by
            // property name.
            var pptTimeLine = slideObj.GetPropertyValue<TimeLine>(nameof(Microsoft.Office.Interop.PowerPoint.Slide.TimeLine));
            foreach (var effect in pptTimeLine.MainSequence.OfType<Effect>())
            {
                // Every main-sequence effect shares one group: index 0 and no shape name.
                var animationGroup = new AnimationGroup(AnimationGroupKind.MainSequence, 0, null);
                yield return new AnimationItem(animationGroup, effect);
            }
            // Interactive sequences are numbered from 1, so with two sequences their effects fall
            // into groups 1 and 2, each labelled by the effect's shape name. The iterator is lazy
            // and runs as the collection constructor in Refresh consumes it.
            for (var i = 0; i < pptTimeLine.InteractiveSequences.OfType<Sequence>().ToList().Count; i++)
            {
                var sequence = pptTimeLine.InteractiveSequences.OfType<Sequence>().ToList()[i];
                foreach (var effect in sequence.OfType<Effect>())
                {
                    var animationGroup = new AnimationGroup(AnimationGroupKind.InteractiveSequence, i + 1,
                        effect.Shape.Name.ToString());
                    yield return new AnimationItem(animationGroup, effect);
                }
            }
        }

        #endregion

        #region Command

        public IMvxCommand RefreshCommand
        {
            get
            {
                // Created on first access and reused afterwards.
                return _refreshCommand ?? (_refreshCommand =
                           new MvxCommand(() => { Refresh(Slide); }));
            }
        }

        public IMvxCommand ApplyCommand
        {
            get
            {
                return _applyCommand ??
                       (_applyCommand = new MvxAsyncCommand(async () =>
                       {
                           await this.Try(async dialog =>
                           {
                               // Apply is called on every item in Animations, not only the
                               // selected ones.
                               foreach (var animation in Animations)
                               {
                                   animation.Apply(SelectedValueKind);
                                   await Task.FromResult(true);
                               }

                               // Settings are saved only after every item has been applied; an
                               // exception skips the save and goes to Try.
                               SaveSettings();
                           }, "应用动画");
                       }, () => SelectedAnimations.Any()));
            }
        }

        private void PropertyChanged_ValueSetting(object sender, PropertyChangedEventArgs e)
        {
            Preview();
        }

        #endregion

        #region Preview

        /// <summary>
        /// The unused parameter lets this method serve as the Subject's subscriber and also be
        /// called with no arguments.
        /// </summary>
        async void Preview(NotifyCollectionChangedEventArgs args = null)
        {
            await this.Try(ApplyAnimationsAsync, "预览动画");
        }

        private async Task ApplyAnimationsAsync()
        {
            var index = 0;
            var valueKind = SelectedValueKind;
            var valueSetting = SelectedValueSetting;
            DealValue dealValue = null;
            // Only Delay and Duration have a handler. Any other kind leaves dealValue null, and
            // the preview returns without touching items.
            switch (valueKind)
            {
                case ValueKind.Delay:
                    dealValue = new DealDelayValue();
                    break;
                case ValueKind.Duration:
                    dealValue = new DealDurationValue();
                    break;
            }

            if (dealValue == null) return;

            try
            {
                // The index counts selected items in list order. With four items where the 2nd and
                // 4th are selected: item 1 gets 0, item 2 gets 0, item 3 gets 1 and item 4 gets 1.
                // Each unselected item receives the count so far.
                foreach (var animation in Animations)
                {
                    var isSelected = SelectedAnimations.Contains(animation);
                    animation.Refresh(valueSetting, isSelected, dealValue, index);
                    if (isSelected)
                        index++;
                }
            }
            catch
            {
                // Any failure from an item is rethrown as one exception with a fixed message for
                // Try to report.
                throw new Exception("动画参数设置失败");
            }

            // Re-evaluates whether Apply is enabled after each preview pass.
            ApplyCommand.RaiseCanExecuteChanged();
            await Task.CompletedTask;
        }

        #endregion
    }
}
