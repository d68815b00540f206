/*
 * Drives a dialog that builds intermediate copies between two selected PowerPoint shapes. It
 * follows the PowerPoint selection through WindowSelectionChange. When exactly two non-group
 * shapes are selected, it hands them, ordered by z-order, to every TweenGroup and shows the
 * editor. ApplyCommand runs GenerateTweens with a busy-indicator controller. Each group first
 * computes its values, then the back shape is duplicated TweenCount times; each copy loses its
 * copied effects and gets the enabled groups applied for its step, with optional timed effects
 * chaining the sequence. Settings are read when the dialog initializes and written after a
 * completed run.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ComHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Plugins.Tween.Models;
using garriTra.Plugins.Tween.Properties;
using garriTra.Themes.Core.Controls.DialogWindows;
using garriTra.Themes.Extensions.Helpers;
using garriTra.Themes.Extensions.Models;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.Commands;
using NLog;
using Vanara.Extensions;
using Vanara.Extensions.Reflection;
using ThemeResources = garriTra.Themes.Extensions.Properties.Resources;

namespace garriTra.Plugins.Tween.ViewModels
{
    public class TweenViewModel : MetroFuncDialogModel
    {
        private double _animationDuration;
        private IMvxCommand _applyCommand;
        private bool _isAddAnimations;
        private bool _isAdvancedMode;
        private bool _isApplyGeneratedTween;
        private bool _isEditorVisible;
        private ShapeRange _selectedShapeRange;
        private int _tweenCount;
        private ObservableCollection<TweenGroup> _tweenGroups;

        public TweenViewModel()
        {
            // Only a starting value, since LoadFromSettings replaces it during
            // InitializeViewModel.
            _isAddAnimations = true;

            // Slider limits and display formats for the count and the per-step time;
            // TweenCountMinimum is never assigned here, so it stays at its default of 0.
            TweenCountMaximum = 1000;
            TweenCountInterval = 1;
            TweenCountStringFormat = "{0:F0}";

            TweenTimeMinimum = 0.01;
            TweenTimeMaximum = 1;
            TweenTimeInterval = 0.01;
            TweenTimeStringFormat = "{0:F2}";

            TweenGroups = new ObservableCollection<TweenGroup>(new TweenGroupFactory().GenerateTweenGroups());
        }

        public ShapeRange SelectedShapeRange
        {
            get => _selectedShapeRange;
            set
            {
                // SetProperty returns false when the same range is set again, which skips the
                // refresh of every group.
                if (!SetProperty(ref _selectedShapeRange, value, nameof(SelectedShapeRange)))
                    return;

                ApplyCommand.RaiseCanExecuteChanged();
                RefershSelectedShapeRange();
            }
        }

        public bool IsEditorVisible
        {
            get => _isEditorVisible;
            set => SetProperty(ref _isEditorVisible, value, nameof(IsEditorVisible));
        }

        public bool IsAdvancedMode
        {
            get => _isAdvancedMode;
            set => SetProperty(ref _isAdvancedMode, value, nameof(IsAdvancedMode));
        }

        public ObservableCollection<TweenGroup> TweenGroups
        {
            get => _tweenGroups;
            set => SetProperty(ref _tweenGroups, value, nameof(TweenGroups));
        }

        public double AnimationDuration
        {
            get => _animationDuration;

            set => SetProperty(ref _animationDuration, value, nameof(AnimationDuration));
        }

        public int TweenCount
        {
            get => _tweenCount;
            set => SetProperty(ref _tweenCount, value, nameof(TweenCount));
        }

        public bool IsAddAnimations
        {
            get => _isAddAnimations;
            set => SetProperty(ref _isAddAnimations, value, nameof(IsAddAnimations));
        }

        public int TweenCountMinimum { get; }

        public int TweenCountMaximum { get; }

        public int TweenCountInterval { get; }

        public string TweenCountStringFormat { get; }
        public double TweenTimeMinimum { get; }
        public double TweenTimeMaximum { get; }
        public double TweenTimeInterval { get; }
        public string TweenTimeStringFormat { get; }

        /// <summary>
        /// Created lazily on first access. The flag is raised before the refresh so the selection
        /// changes caused by duplicating shapes are ignored until the run is over.
        /// </summary>
        public IMvxCommand ApplyCommand => _applyCommand ?? (_applyCommand = new MvxAsyncCommand(async () =>
        {
            _isApplyGeneratedTween = true;
            // Pushes the current pair of shapes to the groups again right before generating.
            RefershSelectedShapeRange();
            await this.Try(GenerateTweens, "fail to apply tween");
            _isApplyGeneratedTween = false;
        }));


        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            LoadFromSettings();
            // Follows the selection of PowerPoint while the window is open, starting from the
            // current one.
            if (Application != null)
                Application.WindowSelectionChange += OnSelectionChanged;
            // Takes the selection that exists when the window opens, since the event only reports
            // later changes.
            OnSelectionChanged(ActiveWindow?.Selection);
        }

        public override async Task FinalizeViewModel()
        {
            // Unsubscribes so a closed dialog no longer reacts to PowerPoint selection events.
            if (Application != null)
                Application.WindowSelectionChange -= OnSelectionChanged;
            await base.FinalizeViewModel();
        }

        /// <summary>
        /// group is the step index, from 1 to TweenCount, and ref lets each group's Apply work on,
        /// or replace, the shape that the caller keeps using.
        /// </summary>
        private void SetSlideChildShape(ref Shape setShape, int group)
        {
            if (TweenGroups == null)
                return;
            foreach (var item in TweenGroups.Where(x => x.IsEnabled))
            {
                var tween = item.Children;
                // A group is applied only when it has tween entries and its last entry is checked.
                if (tween == null || !tween.Any() || !tween.Last().IsChecked)
                    continue;
                item.Apply(ref setShape, group);
            }
        }

        /// <summary>
        /// Duplicate copies the source shape's animations along with it, so every effect tied to
        /// the copy is removed here before new ones are added.
        /// </summary>
        private void EffectsReplace(Shape shape)
        {
            // If the parent exposes no TimeLine, the lookup yields null and nothing is removed.
            var timeline = ((object)shape.Parent).InvokeGetProperty<TimeLine>("TimeLine", true);
            if (timeline == null) return;
            // Walks backwards because deleting an effect shifts the later 1-based indices; with 3
            // effects, deleting index 3 and then 2 leaves index 1 still valid.
            for (var i = timeline.MainSequence.Count; i >= 1; i--)
            {
                var effect = timeline.MainSequence[i];
                if (effect.Shape.Id == shape.Id)
                    effect.Delete();
            }

            // Sequences themselves are never deleted, so the outer loop can run forward while each
            // inner loop runs backwards.
            for (var i = 1; i <= timeline.InteractiveSequences.Count; i++)
            for (var j = timeline.InteractiveSequences[i].Count; j >= 1; j--)
            {
                var effect = timeline.InteractiveSequences[i][j];
                if (effect.Shape.Id == shape.Id)
                    effect.Delete();
            }
        }

        private void RefershSelectedShapeRange()
        {
            // Valid only for exactly two shapes where neither is a group; otherwise the editor is
            // hidden and every group is given null shapes.
            if (SelectedShapeRange == null || SelectedShapeRange.Count != 2 ||
                !SelectedShapeRange.OfType<Shape>().All(x => x.Type != MsoShapeType.msoGroup))
            {
                IsEditorVisible = false;

                if (TweenGroups == null)
                    return;

                foreach (var item in TweenGroups)
                    item.SetTweenShape(null, null);
            }
            else
            {
                IsEditorVisible = true;
                // Ordering by z-order makes the back shape the start and the front shape the end,
                // whatever order the user clicked them in.
                var shapes = SelectedShapeRange?.OfType<Shape>().OrderBy(x => x.ZOrderPosition).ToList();

                var firstShape = shapes?.FirstOrDefault();
                var lastShape = shapes?.LastOrDefault();

                if (TweenGroups == null)
                    return;

                foreach (var item in TweenGroups)
                    item.SetTweenShape(firstShape, lastShape);
            }
        }

        public Effect AddFlashOnce(TimeLine timeLine, Shape shape, MsoAnimEffect effectType,
            float delayTime, float duration)
        {
            // The effect triggers with the previous one, so all effects start together and are
            // spaced only by their delay; a null timeline returns null.
            var effect = timeLine?.MainSequence.AddEffect(shape, effectType, MsoAnimateByLevel.msoAnimateLevelNone,
                MsoAnimTriggerType.msoAnimTriggerWithPrevious);
            if (effect == null) return effect;
            effect.Timing.TriggerDelayTime = delayTime;
            effect.Timing.Duration = duration;
            return effect;
        }

        private void OnSelectionChanged(Selection selection)
        {
            // While tweens are being generated, the duplicates change the PowerPoint selection,
            // and taking those changes would replace the two source shapes mid-run. The flag is
            // cleared once GenerateTweens ends, also when it is cancelled or fails.
            if (_isApplyGeneratedTween) return;
            SelectedShapeRange = selection?.GetSelectedShapeRange(true);
        }

        private void LoadFromSettings()
        {
            // Falls back to a new UserSettings when nothing is stored under this key.
            var setting = Settings.Default.GetJsonSetting("TweenSettings", false, new UserSettings());
            IsAddAnimations = setting.IsAddAnimations;
            AnimationDuration = setting.AnimationDuration;
            IsAdvancedMode = setting.IsAdvancedMode;
            TweenCount = setting.TweensCount;
        }

        private void SaveToSettings()
        {
            var userSettings = new UserSettings(IsAdvancedMode, TweenCount, IsAddAnimations, AnimationDuration);
            Settings.Default.SetJsonSetting("TweenSettings", userSettings);
        }

        private async Task GenerateTweens(BusyIndicatorDialogController controller)
        {
            controller.SetTitle(ThemeResources.PleaseBePatient);
            controller.SetMessage(ThemeResources.Applying);

            // Each group gets one more value than the number of copies, for example 4 values for
            // TweenCount 3, before any shape is created.
            if (TweenGroups != null)
                foreach (var item in TweenGroups)
                    item.GenerateTweenValue(TweenCount + 1);

            // Starts a new undo entry so the run is separated from the user's earlier edits in
            // PowerPoint's undo history.
            Application?.NewUndoEntry();

            var slide = ActiveWindow?.GetViewSlide();
            var timeLine = slide?.InvokeGetProperty<TimeLine>("TimeLine", true);

            // Same z-order ordering as the refresh: index 0 is the back shape, index 1 the front
            // shape.
            var shapeRange = SelectedShapeRange?.OfType<Shape>().OrderBy(x => x.ZOrderPosition).ToList();
            if (shapeRange != null)
            {
                var firstShape = shapeRange[0];
                var lastShape = shapeRange[1];
                // Read once so copies stack right above the first shape: with it at position 5 and
                // 3 copies, they go to 6, 7 and 8.
                var firstZOrderPosition = firstShape.ZOrderPosition;

                if (IsAddAnimations)
                {
                    // With AnimationDuration 0.1 and 3 copies, the first shape exits at 0.1 s, the
                    // copies flash at 0.1, 0.2 and 0.3 s, and the last shape appears at 0.4 s.
                    var firstEffect = AddFlashOnce(timeLine, firstShape, MsoAnimEffect.msoAnimEffectAppear,
                        (float) AnimationDuration, (float) AnimationDuration);
                    if (firstEffect != null)
                        firstEffect.Exit = MsoTriState.msoTrue;
                }

                controller.SetCancelable(true);

                for (var i = 0; i < TweenCount; i++)
                {
                    // Returning here keeps the copies already made and skips both saving the
                    // settings and the final window call.
                    if (controller.IsCanceled)
                        return;

                    // Duplicate returns a ShapeRange, whose items are 1-based.
                    var toShape = firstShape.Duplicate()[1];
                    EffectsReplace(toShape);
                    SetSlideChildShape(ref toShape, i + 1);
                    toShape.RestoreZOrderPosition(firstZOrderPosition + i + 1);

                    if (IsAddAnimations)
                        AddFlashOnce(timeLine, toShape, MsoAnimEffect.msoAnimEffectFlashOnce,
                            (float) ((i + 1) * AnimationDuration), (float) AnimationDuration);

                    // Progress is the share of copies done; the short delay awaits, so the dialog
                    // can update and notice a cancel between copies.
                    controller.SetProgress((i + 1.0) / TweenCount);
                    await Task.Delay(1);
                }

                // Cancelling is turned off after the loop, so the closing effect and the save
                // always run together.
                controller.SetCancelable(false);

                if (IsAddAnimations)
                {
                    var effect = AddFlashOnce(timeLine, lastShape, MsoAnimEffect.msoAnimEffectAppear,
                        (float) ((TweenCount + 1) * AnimationDuration), (float) AnimationDuration);

                    // Resets the first behavior's own timing to start at once within the effect
                    // and last AnimationDuration; the effect's outer delay still places it after
                    // the last copy.
                    var timing = effect?.Behaviors[1].Timing;
                    if (timing != null)
                    {
                        timing.TriggerDelayTime = 0;
                        timing.Duration = (float) AnimationDuration;
                    }
                }

                firstShape = null;
                lastShape = null;
            }

            // Reached only when the loop was not cancelled, or when there was no selection.
            SaveToSettings();

            Application?.TryActiveWindow();
        }
    }
}
