/*
 * Creates in-between copies of two selected PowerPoint shapes and can animate them as a timed
 * sequence. A selection change sets SelectedShapeRange. That refreshes whether Apply can run and
 * binds every tween group to the two shapes, ordered by z-order, or disables the groups when the
 * count is not two. Apply computes per-group steps, duplicates the back shape, strips the copies'
 * effects and stacks them above it. It then writes enabled group values and optionally adds
 * timeline effects before saving the user settings. The check box command keeps each group's
 * select-all item and its sibling items consistent.
 */
namespace garriTra.Plugins.Animations.ViewModels.Tween
{
    using GalaSoft.MvvmLight.Command;
    using MahApps.Metro.Controls.Dialogs;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.PowerPoint;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Controls;
    using garriTra.Controls.Models;
    using garriTra.Helpers.ShapesHelper;
    using garriTra.Helpers.SettingsHelper;
    using ComObjectHelper = garriTra.Helpers.ComObjectHelper.InvokeHelper;
    using SelectionHelper = garriTra.Helpers.SelectionHelper.ShapeRangeHelper;
    using Logger;
    using Models;
    using Models.Tween;
    using Properties;
    public partial class TweenViewModel : MetroFuncWindowModel
    {
        /// <summary>
        /// Chains to the overload taking a dialog coordinator, passing null.
        /// </summary>
        public TweenViewModel() : this((IDialogCoordinator)null)
        {
        }
        public float AnimationDuration
        {
            get
            {
                return _animationDuration;
            }
            set
            {
                Set(() => AnimationDuration, ref _animationDuration, value);
            }
        }
        public int TweensCount
        {
            get
            {
                return _tweensCount;
            }
            set
            {
                Set(() => TweensCount, ref _tweensCount, value);
            }
        }
        public bool IsAddAnimations
        {
            get
            {
                return _isAddAnimations;
            }
            set
            {
                Set(() => IsAddAnimations, ref _isAddAnimations, value);
            }
        }
        public ShapeRange SelectedShapeRange
        {
            get
            {
                return _selectedShapeRange;
            }
            set
            {
                // Set returns true only when the value actually changed, so reselecting the same
                // range skips the refresh below.
                if (Set(() => SelectedShapeRange, ref _selectedShapeRange, value))
                {
                    ApplyCommand.RaiseCanExecuteChanged();
                    // Rebinds the tween groups to the new pair, or disables them all when the
                    // selection is not exactly two shapes.
                    SetTweenShape();
                }
            }
        }
        public RelayCommand<object> CheckBoxCommand
        {
            get
            {
                return _checkBoxCommand ?? (_checkBoxCommand = new RelayCommand<object>(ExecuteCheckBoxCommand));
            }
        }
        public RelayCommand ApplyCommand
        {
            get
            {
                // Availability follows CanExecuteApplyCommand and is re-evaluated whenever
                // SelectedShapeRange changes.
                return _applyCommand ?? (_applyCommand = new RelayCommand(ExecuteApplyCommand, CanExecuteApplyCommand));
            }
        }
        public int MinTweenCount
        {
            get
            {
                // Zero copies is accepted; Apply then adds no intermediate shapes but can still
                // animate the two originals.
                return 0;
            }
        }
        public string StringFormatTweenCount
        {
            get
            {
                return "0";
            }
        }
        public float MinTweenTime
        {
            get
            {
                // Lower bound for the per-step duration in seconds, shown with two decimals by the
                // format below.
                return 0.01f;
            }
        }
        public string StringFormatTweenTime
        {
            get
            {
                return "0.00";
            }
        }
        private void LoadSettings()
        {
            try
            {
                var settings = SettingsHelper.LoadSettings<TweenUserSettings>(Properties.Settings.Default, "TweenSettings", false);
                // With nothing stored, the current property values stay as they are.
                if (settings == null)
                {
                    return;
                }
                AnimationDuration = settings.TweenTime;
                IsAddAnimations = settings.CheckBoxTimeIsChecked;
                TweensCount = settings.TweensCount;
            }
            catch (Exception)
            {
                // Any load failure clears the stored entry; properties assigned before the failure
                // keep their new values.
                Properties.Settings.Default.TweenSettings = null;
            }
        }
        private void SaveSettings()
        {
            // Also keeps the saved object in the TweenUserSettings property.
            SettingsHelper.SaveSettings(Properties.Settings.Default, "TweenSettings", TweenUserSettings = new TweenUserSettings
            {
                TweenTime = AnimationDuration,
                CheckBoxTimeIsChecked = IsAddAnimations,
                TweensCount = TweensCount
            }, false);
        }
        private bool CanExecuteApplyCommand()
        {
            return _selectedShapeRange != null && _selectedShapeRange.Count == 2;
        }
        private void ExecuteApplyCommand()
        {
            // Repeats the CanExecute check so a direct call with a stale selection does nothing.
            if(_selectedShapeRange == null || _selectedShapeRange.Count != 2)
            {
                return;
            }
            try
            {
                // Each group receives one more than the copy count (3 copies give 4), while
                // SetTween below passes indices 1 to 3.
                TweenGroups.ForEach(tg => tg.GenerateAvarage(_tweensCount + 1));
                // Opens a new PowerPoint undo entry before the shapes and effects below are added.
                Application.StartNewUndoEntry();
                // The shape furthest back becomes shape1, the source of every copy; the front
                // shape is shape2.
                var orderedShapes = _selectedShapeRange.Cast<Shape>().OrderBy(shape => shape.ZOrderPosition).ToList();
                var shape1 = orderedShapes[0];
                var shape2 = orderedShapes[1];
                // Read once, before duplicates are inserted and positions shift.
                int shape1ZIndex = shape1.ZOrderPosition;
                var animateShapeList = new List<Shape>();
                for (int i = 0; i < _tweensCount; i++)
                {
                    // Duplicate returns a ShapeRange whose indexing is 1-based, so [1] is the new
                    // copy.
                    Shape shape = shape1.Duplicate()[1];
                    // Clears effects that target the copy, so it carries no animation into the
                    // sequence built below.
                    DeleteAnimationByShape(shape);
                    // Stacks copy i directly above shape1: with shape1 at position 5, three copies
                    // go to 6, 7 and 8.
                    ShapeRangeHelper.RestoreShapeZOrderPostion(shape, shape1ZIndex + i + 1);
                    SetTween(shape, i + 1);
                    animateShapeList.Add(shape);
                }
                // Every effect starts with the previous one, so delays alone set the order. With
                // duration 0.5 and 3 copies: shape1 exits at 0.5, the copies flash at 0.5, 1.0 and
                // 1.5, and shape2 appears at 2.0.
                if (_isAddAnimations)
                {
                    var shape1Effect = AddFlashOnce(shape1, MsoAnimEffect.msoAnimEffectAppear, _animationDuration, _animationDuration);
                    shape1Effect.Exit = MsoTriState.msoTrue;

                    var shapeListCount = animateShapeList.Count;
                    for (int i = 0; i < shapeListCount; i++)
                    {
                        AddFlashOnce(animateShapeList[i], MsoAnimEffect.msoAnimEffectFlashOnce, (i + 1) * _animationDuration, _animationDuration);
                    }
                    var shape2Effect = AddFlashOnce(shape2, MsoAnimEffect.msoAnimEffectAppear, (_tweensCount + 1) * _animationDuration, _animationDuration);
                    // Resets the first behavior's own timing to no delay and the full duration,
                    // separately from the effect-level delay set by AddFlashOnce.
                    var trigger2 = shape2Effect.Behaviors[1].Timing;
                    trigger2.TriggerDelayTime = 0;
                    trigger2.Duration = _animationDuration;
                }
                // Restores the original two-shape selection after the duplicates were created.
                SelectedShapeRange.Select(MsoTriState.msoTrue);
                // Reached only when every step above succeeded.
                SaveSettings();
            }
            catch (Exception e)
            {

                // Errors are only logged; shapes and effects created before the failure remain.
                Log.Error(e, e.Message);
            }
        }
        private void ExecuteCheckBoxCommand(object parameter)
        {
            // The Tag of the clicked box is expected to hold the item list of its group.
            CheckBox within = parameter as CheckBox;
            if (within == null)
            {
                return;
            }

            string name = within.Content.ToString();
            List<ITweenItem> properties = within.Tag as List<ITweenItem>;
            // Matched against the localized select-all label. A normal item updates the select-all
            // state, while the select-all box pushes its own state to the other items.
            if (name != Resources.Tween_SelectAll)
            {
                SetSelectAllState(properties);
            }
            else
            {
                SetSelecteOtherState(properties, within.IsChecked);
            }
        }
        /// <summary>
        /// Applies step index to the copy for each enabled group whose gate allows it.
        /// </summary>
        private void SetTween(Shape shape, int index)
        {
            foreach (var item in TweenGroups.Where(group => group.IsEnabled))
            {
                var tweenItemList = item.TweenItems;
                if (tweenItemList == null || tweenItemList.Count == 0)
                {
                    continue;
                }
                // The group's last item acts as its gate: false skips the group, while true or an
                // indeterminate null still applies it.
                var checkBoxItem = tweenItemList[tweenItemList.Count - 1];
                if(checkBoxItem.IsChecked.HasValue)
                {
                    if(!checkBoxItem.IsChecked.Value)
                    {
                        continue;
                    }
                }
                item.SetTweenValue(shape, index);
            }
        }
        /// <summary>
        /// Derives the select-all item's state from the other items of the list.
        /// </summary>
        private void SetSelectAllState(List<ITweenItem> propertyList)
        {
            if (propertyList == null || propertyList.Count == 0)
            {
                return;
            }
            var checkBoxAll = propertyList.FirstOrDefault(p => p.Name == Resources.Tween_SelectAll);
            if (checkBoxAll == null)
            {
                return;
            }
            var otherPropertys = propertyList.FindAll(p => p.Name != Resources.Tween_SelectAll);
           
            // Sets true when every other item is checked and select-all is not already true. It
            // sets false when none is checked and it is not already false, otherwise null unless
            // it already is null.
            if(otherPropertys.TrueForAll(p => p.IsChecked.HasValue && p.IsChecked.Value)
                && (checkBoxAll.IsChecked == null || !checkBoxAll.IsChecked.Value))
            {
                checkBoxAll.IsChecked = true;
                return; 
            }
            
            if(otherPropertys.TrueForAll(p => !p.IsChecked.HasValue || !p.IsChecked.Value)
                && (checkBoxAll.IsChecked == null || checkBoxAll.IsChecked.Value))
            {
                checkBoxAll.IsChecked = false;
                return;
            }
            if(checkBoxAll.IsChecked != null)
            {
                checkBoxAll.IsChecked = null;
            }
        }
        /// <summary>
        /// Copies the select-all state to every other item in the list.
        /// </summary>
        private void SetSelecteOtherState(List<ITweenItem> properties, bool? selectAllState)
        {
            if (properties == null || properties.Count == 0)
            {
                return;
            }
            var otherProperties = properties.FindAll(p => p.Name != Resources.Tween_SelectAll);
            // An indeterminate select-all state leaves the other items untouched.
            if (selectAllState == null)
            {
                return;
            }
            if (selectAllState.Value)
            {
                otherProperties.ForEach(p => p.IsChecked = true);
            }
            else
            {
                otherProperties.ForEach(p => p.IsChecked = false);
            }
        }
        private void Application_WindowSelectionChange(Selection selection)
        {
            SelectedShapeRange = SelectionHelper.GetSelectedShapeRange(selection, true);
        }
        /// <summary>
        /// TweenGroups must exist before SetTweenShape, which iterates them.
        /// </summary>
        private void InitializeTweenGroupFactory()
        {
            TweenGroupFactory factory = new TweenGroupFactory();
            TweenGroups = factory.CreateAllTweenGroups();
            SetTweenShape();
        }
        private void DeleteAnimationByShape(Shape shape)
        {
            // Reads TimeLine late-bound from the shape's parent; when no timeline comes back,
            // nothing is deleted.
            var timeLine = ComObjectHelper.InvokeGetProperty<TimeLine>(shape.Parent, "TimeLine", true);
            if (timeLine == null)
            {
                return;
            }
            // Walks the 1-based sequence backwards so deleting an effect never shifts an index
            // still to be visited.
            for (int i = timeLine.MainSequence.Count; i >= 1; i--)
            {
                var effect = timeLine.MainSequence[i];
                if (effect.Shape.Id == shape.Id)
                {
                    effect.Delete();
                }
            }
            // Interactive sequences are scanned the same way, from the last effect to the first.
            int interSequencesCount = timeLine.InteractiveSequences.Count;
            for (int i = interSequencesCount; i >= 1; i--)
            {
                var item = timeLine.InteractiveSequences[i];
                for (int s = item.Count; s >= 1; s--)
                {
                    var effect = item[s];
                    if (effect.Shape.Id == shape.Id)
                    {
                        effect.Delete();
                    }
                }
            }
        }
        private void SetTweenShape()
        {
            if (_selectedShapeRange == null || _selectedShapeRange.Count != 2)
            {
                TweenGroups.ForEach(tg => tg.DisEnabled());
                return;
            }
            // Sorted by z-order so each group gets the same back and front shapes that Apply uses.
            var shapes = _selectedShapeRange.Cast<Shape>().OrderBy(shape => shape.ZOrderPosition);
            TweenGroups.ForEach(tg => tg.SetTweenShape(shapes.ElementAt(0), shapes.ElementAt(1)));
        }
        /// <summary>
        /// Adds an effect of any given type to the main sequence, set to start with the previous
        /// effect after delayTime seconds and last duration seconds.
        /// </summary>
        public Effect AddFlashOnce(Shape shape, MsoAnimEffect effectType, float delayTime, float duration)
        {
            var timeLine = ComObjectHelper.InvokeGetProperty<TimeLine>(shape.Parent, "TimeLine", true);
            var effect = timeLine.MainSequence.AddEffect(shape, effectType, MsoAnimateByLevel.msoAnimateLevelNone, MsoAnimTriggerType.msoAnimTriggerWithPrevious);
            effect.Timing.TriggerDelayTime = delayTime;
            effect.Timing.Duration = duration;
            return effect;
        }
    }
}
