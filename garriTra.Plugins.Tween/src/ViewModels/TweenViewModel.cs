/*
 * Builds a PowerPoint tween from exactly two selected non-group shapes. The lower shape in z-order
 * is the start and the upper one is the end. UpdateTween hands these two shapes to every
 * TweenGroup and shows the editor only when the selection is valid. ApplyCommand then runs Apply
 * in a busy dialog, which duplicates the start shape TweenCount times and lets the enabled groups
 * change each copy by its index. It can also stack frame-by-frame effects on the slide timeline.
 * Settings are loaded in InitializeViewModel and saved after a completed Apply under the same
 * "TweenSettings" key.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using garriTra.Theme.Core.Controls.DialogWindows;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Extensions.Models;
using garriTra.Plugins.Tween.Models;
using garriTra.Plugins.Tween.Properties;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ComHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Helpers.ShapesHelper;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.Commands;
using ThemeResources = garriTra.Theme.Extensions.Properties.Resources;

namespace garriTra.Plugins.Tween.ViewModels
{
    /// <summary>
    /// The _isApplying flag is shared between ApplyCommand and UpdateTweenDirection, so selection
    /// changes are ignored while copies are being made.
    /// </summary>
    public class TweenViewModel : MetroFuncDialogModel
    {
        private double _animationDuration;
        private IMvxCommand _applyCommand;
        private bool _isAddAnimations;
        private bool _isAdvancedMode;
        private bool _isApplying;
        private bool _isEditorVisible;
        private ShapeRange _selectedShapeRange;
        private ObservableCollection<TweenGroup> _tweenGroups;
        private int _tweenCount;
        /// <summary>
        /// 实现次数-最小值
        /// </summary>
        private readonly int _TweenCountMinimum = 0;
        /// <summary>
        /// 实现次数-最大值
        /// </summary>
        private readonly int _TweenCountMaximum = 1000;
        /// <summary>
        /// 实现次数-步进值
        /// </summary>
        private readonly int _TweenCountInterval = 1;
        /// <summary>
        /// 实现次数-字符串格式
        /// </summary>
        private readonly string _TweenCountStringFormat = "{0:0}";
        /// <summary>
        /// 动画时间-最小值
        /// </summary>
        private readonly double _TweenTimeMinimum = 0.01;
        /// <summary>
        /// 动画时间-最大值
        /// </summary>
        private readonly double _TweenTimeMaximum = 1;
        /// <summary>
        /// 动画时间-步进值
        /// </summary>
        private readonly double _TweenTimeInterval = 0.01;
        /// <summary>
        /// 动画时间-字符串格式
        /// </summary>
        private readonly string _TweenTimeStringFormat = "{0:0.00}";

        /// <summary>
        /// 补间
        /// </summary>
        public TweenViewModel()
        {
            // Animations default to on until LoadSettings overwrites the value.
            _isAddAnimations = true;
            Header = Resources.RibbonButtonTween_Label;
        }

        /// <summary>
        /// 补间图层 
        /// </summary>
        public ShapeRange SelectedShapeRange
        {
            get => _selectedShapeRange;
            set
            {
                // SetProperty returns false when the value is unchanged, so an identical range
                // does not recompute the tween.
                if (!SetProperty(ref _selectedShapeRange, value))
                    return;
                ApplyCommand?.RaiseCanExecuteChanged();
                // Recomputes the start and end shapes for every group and toggles the editor.
                UpdateTween();
            }
        }

        /// <summary>
        /// 参数面板显示控制
        /// </summary>
        public bool IsEditorVisible
        {
            get => _isEditorVisible;
            set => SetProperty(ref _isEditorVisible, value);
        }

        /// <summary>
        /// 高级模式
        /// </summary>
        public bool IsAdvancedMode
        {
            get => _isAdvancedMode;
            set => SetProperty(ref _isAdvancedMode, value);
        }

        /// <summary>
        /// 补间方向（组）
        /// </summary>
        public ObservableCollection<TweenGroup> TweenGroups
        {
            get => _tweenGroups;
            set => SetProperty(ref _tweenGroups, value);
        }

        /// <summary>
        /// 动画时间
        /// </summary>
        public double AnimationDuration
        {
            get => _animationDuration;
            set => SetProperty(ref _animationDuration, value);
        }

        /// <summary>
        /// 实现次数（补间个数）
        /// </summary>
        public int TweenCount
        {
            get => _tweenCount;
            set => SetProperty(ref _tweenCount, value);
        }

        /// <summary>
        /// 动画效果
        /// </summary>
        public bool IsAddAnimations
        {
            get => _isAddAnimations;
            set => SetProperty(ref _isAddAnimations, value);
        }

        /// <summary>
        /// 实现次数-最小值
        /// </summary>
        public int TweenCountMinimum => _TweenCountMinimum;
        /// <summary>
        /// 实现次数-最大值
        /// </summary>
        public int TweenCountMaximum => _TweenCountMaximum;
        /// <summary>
        /// 实现次数-步进值
        /// </summary>
        public int TweenCountInterval => _TweenCountInterval;
        /// <summary>
        /// 实现次数-字符串格式
        /// </summary>
        public string TweenCountStringFormat => _TweenCountStringFormat;
        /// <summary>
        /// 动画时间-最小值
        /// </summary>
        public double TweenTimeMinimum => _TweenTimeMinimum;
        /// <summary>
        /// 动画时间-最大值
        /// </summary>
        public double TweenTimeMaximum => _TweenTimeMaximum;
        /// <summary>
        /// 动画时间-步进值
        /// </summary>
        public double TweenTimeInterval => _TweenTimeInterval;
        /// <summary>
        /// 动画时间-字符串格式
        /// </summary>
        public string TweenTimeStringFormat => _TweenTimeStringFormat;

        /// <summary>
        /// 执行按钮
        /// </summary>
        public IMvxCommand ApplyCommand
            => _applyCommand
            ?? (_applyCommand = new MvxAsyncCommand(async () =>
            {
                // The flag is set before UpdateTween so that a selection change raised during the
                // run cannot replace SelectedShapeRange.
                _isApplying = true;
                // Refreshes the groups from the current selection so Apply uses the latest start
                // and end shapes.
                UpdateTween();
                // Try supplies the busy-dialog controller to Apply and uses the given text as the
                // failure message.
                await this.Try(Apply, "fail to apply tween");
                _isApplying = false;
            }));

        /// <summary>
        /// 执行补间
        /// </summary>
        private async Task Apply(BusyIndicatorDialogController controller)
        {
            controller.SetTitle(ThemeResources.PleaseBePatient);
            controller.SetMessage(ThemeResources.Applying);
            foreach (var tweenGroup in TweenGroups)
                tweenGroup.GenerateTweenValue(_tweenCount + 1);
            // Opens a new undo entry before any shape is created.
            UndoHelper.NewUndoEntry(Application);
            var slide = SlideHelper.GetViewSlide(ActiveWindow);
            var timeLine = InvokeHelper.InvokeGetProperty<TimeLine>(slide, "TimeLine", true);
            // Sorting by ZOrderPosition puts the start shape first and the end shape second,
            // matching the order UpdateTween uses.
            var shapes = SelectedShapeRange?.OfType<Shape>().OrderBy(shape => shape.ZOrderPosition).ToList();
            if (shapes != null)
            {
                var originShape = shapes[0];
                var endShape = shapes[1];
                var shapeZOrder = originShape.ZOrderPosition;
                if (_isAddAnimations)
                    AddFlashOnce(timeLine, originShape, MsoAnimEffect.msoAnimEffectAppear, (float)_animationDuration, (float)_animationDuration).Exit = MsoTriState.msoTrue;
                // Cancelling is allowed only during the copy loop and is switched off again before
                // the end-shape effect is added.
                controller.SetCancelable(true);
                for (var i = 0; i < _tweenCount; i++)
                {
                    if (controller.IsCanceled)
                        return;
                    // Duplicate returns a 1-based range, and [1] is the single new shape.
                    var duplicateShape = originShape.Duplicate()[1];
                    FixShapeAnimations(duplicateShape);
                    // Passed by ref because a group may replace the shape object. The index i + 1
                    // places this copy between the start (0) and the end (_tweenCount + 1).
                    ApplyTweenGroups(ref duplicateShape, i + 1);
                    // Stacks the copies in order just above the start shape. For example, with the
                    // start at 5, copies go to 6, 7 and 8.
                    duplicateShape.RestoreZOrderPosition(shapeZOrder + i + 1);
                    if (_isAddAnimations)
                        AddFlashOnce(timeLine, duplicateShape, MsoAnimEffect.msoAnimEffectFlashOnce, (float)((i + 1) * _animationDuration), (float)_animationDuration);
                    controller.SetProgress((i + 1.0) / _tweenCount);
                    // Yields to the dispatcher so the progress and cancel state can update between
                    // copies.
                    await Task.Delay(1);
                }
                controller.SetCancelable(false);
                if (_isAddAnimations)
                {
                    var flashEffect = AddFlashOnce(timeLine, endShape, MsoAnimEffect.msoAnimEffectAppear, (float)((_tweenCount + 1) * _animationDuration), (float)_animationDuration);
                    // Resets the first behavior's own delay to 0 and sets its duration, leaving
                    // the effect-level delay to place the end shape after the last copy.
                    var flashTiming = flashEffect.Behaviors[1].Timing;
                    flashTiming.TriggerDelayTime = 0;
                    flashTiming.Duration = (float)_animationDuration;
                }
                originShape = null;
                endShape = null;
            }
            SaveSettings();
            DocumentWindowHelper.TryActiveWindow(Application);
        }

        /// <summary>
        /// 应用已启用的补间组
        /// </summary>
        private void ApplyTweenGroups(ref Shape shape, int index)
        {
            // Only groups that are enabled and whose last child is checked change the copy. Groups
            // with no children are skipped.
            foreach (var tweenGroup in TweenGroups.Where(group => group.IsEnabled))
            {
                var children = tweenGroup.Children;
                if (children != null && children.Count != 0 && children[children.Count - 1].IsChecked)
                    tweenGroup.Apply(ref shape, index);
            }
        }

        /// <summary>
        /// 删除图层已有动画
        /// </summary>
        private void FixShapeAnimations(Shape shape)
        {
            // Reads the timeline of the slide that holds the shape. A shape whose parent has no
            // timeline is left untouched.
            var timeLine = InvokeHelper.InvokeGetProperty<TimeLine>((object)shape.Parent, "TimeLine", true);
            if (timeLine == null)
                return;
            // Walks backwards because deleting an effect shifts the 1-based indexes of those after
            // it.
            for (var i = timeLine.MainSequence.Count; i >= 1; i--)
            {
                var effect = timeLine.MainSequence[i];
                if (effect.Shape.Id == shape.Id)
                    effect.Delete();
            }
            // The outer loop can run forwards because only effects inside each interactive
            // sequence are deleted, never the sequences themselves.
            for (var i = 1; i <= timeLine.InteractiveSequences.Count; i++)
            {
                for (var j = timeLine.InteractiveSequences[i].Count; j >= 1; j--)
                {
                    var effect = timeLine.InteractiveSequences[i][j];
                    if (effect.Shape.Id == shape.Id)
                        effect.Delete();
                }
            }
        }

        /// <summary>
        /// 补间逐帧动画
        /// </summary>
        /// <param name="timeLine"></param>
        /// <param name="shape"></param>
        /// <param name="effectType"></param>
        /// <param name="delayTime"></param>
        /// <param name="duration"></param>
        public Effect AddFlashOnce(
            TimeLine timeLine,
            Shape shape,
            MsoAnimEffect effectType,
            float delayTime,
            float duration)
        {
            // WithPrevious makes each effect start together with the one before it, so only the
            // delay times set the order. Index -1 appends the effect to the end of the main
            // sequence.
            var effect = timeLine.MainSequence.AddEffect(
                shape,
                effectType,
                MsoAnimateByLevel.msoAnimateLevelNone,
                MsoAnimTriggerType.msoAnimTriggerWithPrevious,
                -1);
            var effectTiming = effect.Timing;
            effectTiming.TriggerDelayTime = delayTime;
            effectTiming.Duration = duration;
            return effect;
        }

        /// <summary>
        /// 补间方向
        /// </summary>
        private void UpdateTweenDirection(Selection selection)
        {
            // Selection changes made by Apply itself, such as new copies, must not reset the range
            // being tweened.
            if (_isApplying)
                return;
            SelectedShapeRange = selection?.GetSelectedShapeRange(true);
        }

        /// <summary>
        /// 加载设置
        /// </summary>
        private void LoadSettings()
        {
            // The stored JSON is read under "TweenSettings", the same key SaveSettings writes.
            var settingsMode = SettingsHelper.LoadJsonSetting<UserSettings>(Settings.Default, "TweenSettings", false, null);
            IsAdvancedMode = settingsMode.IsAdvancedMode;
            AnimationDuration = settingsMode.AnimationDuration;
            IsAddAnimations = settingsMode.IsAddAnimations;
            TweenCount = settingsMode.TweensCount;
        }

        /// <summary>
        /// 保存设置
        /// </summary>
        private void SaveSettings()
        {
            // Runs only after Apply finishes without cancelling, so the parameters last used are
            // persisted.
            SettingsHelper.SaveJsonSetting(Settings.Default, "TweenSettings", new UserSettings(IsAdvancedMode, TweenCount, IsAddAnimations, AnimationDuration), false);
        }

        /// <summary>
        /// 初始化补间参数
        /// </summary>
        private void UpdateTween()
        {
            // A valid tween needs exactly two shapes, and neither may be a group.
            if (_selectedShapeRange == null
                || _selectedShapeRange.Count != 2
                || !_selectedShapeRange.OfType<Shape>().All(shape => shape.Type != MsoShapeType.msoGroup))
            {
                IsEditorVisible = false;
                foreach (var tweenGroup in TweenGroups)
                    tweenGroup.SetTweenShape(null, null);
                return;
            }
            IsEditorVisible = true;
            var shapes = _selectedShapeRange.OfType<Shape>().OrderBy(shape => shape.ZOrderPosition).ToList();
            var originShape = shapes.FirstOrDefault();
            var endShape = shapes.LastOrDefault();
            foreach (var tweenGroup in TweenGroups)
                tweenGroup.SetTweenShape(originShape, endShape);
        }

        /// <summary>
        /// 初始化窗口参数
        /// </summary>
        /// <returns></returns>
        public override async Task InitializeViewModel()
        {
            // The base initialization runs first so the loaded settings are not overwritten
            // afterwards.
            await base.InitializeViewModel();
            LoadSettings();
        }
    }
}
