/*
 * Runs PowerPoint align and distribute actions on the parent view model's current shape selection.
 * Two lazily created MvvmCross commands call ShapeRange.Align or Distribute inside the parent's
 * HandleWithUndoAndActive wrapper, passing RelativeToSlide as an MsoTriState. The user's
 * relative-to-slide choice is kept apart from the shown value, and CanAlign reconciles the two
 * whenever command availability is re-evaluated.
 */
using ApplicationHelper = garriTra.Helpers.ApplicationHelper;
using MvvmCross.Commands;

using garriTra.Helpers;
using garriTra.Plugins.DesignTools.Models;
using garriTra.Plugins.DesignTools.Models.Alignment;
using MsoTriState = Microsoft.Office.Core.MsoTriState;

namespace garriTra.Plugins.DesignTools.ViewModels.Modules
{
    /// <summary>
    /// 对齐 ViewModel
    /// </summary>
    public class AlignmentViewModel : BasicViewModel
    {
        public AlignmentViewModel()
            : base(DesignToolsKind.Alignment, ApplicationHelper.Version.PowerPoint2003, 1)
        {
        }

        #region 相对于幻灯片
        /// <summary>
        /// Value shown to the view; CanAlign overwrites it from the shape count and the user's
        /// choice.
        /// </summary>
        private bool _relativeToSlide;
        /// <summary>
        /// The user's last explicit choice, kept so it returns once enough shapes are selected
        /// again.
        /// </summary>
        private bool relativeToSlide;

        /// <summary>
        /// 相对于幻灯片
        /// </summary>
        public bool RelativeToSlide
        {
            get => _relativeToSlide;
            set
            {
                // SetProperty returns false for an unchanged value, so repeated sets trigger no
                // command re-evaluation.
                if (!SetProperty(ref _relativeToSlide, value))
                {
                    return;
                }

                relativeToSlide = value;
                // Re-runs CanAlign, which syncs the shown value and notifies the view, then
                // CanDistribute, since two shapes can be distributed only relative to the slide.
                AlignCommand.RaiseCanExecuteChanged();
                DistributeCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// 能否改变相对于幻灯片
        /// </summary>
        public bool CanUserChangeRelativeToSlide => ParentViewModel?.ShapeRange?.Count > 1;
        #endregion

        #region 对齐命令（属性和方法）
        /// <summary>
        /// Created on first access of AlignCommand and reused afterwards.
        /// </summary>
        IMvxCommand<MsoAlignCmd?> alignCommand;
        /// <summary>
        /// 对齐命令
        /// </summary>
        public IMvxCommand<MsoAlignCmd?> AlignCommand => alignCommand ?? (alignCommand = new MvxCommand<MsoAlignCmd?>(DoAlign, CanAlign));


        private async void DoAlign(MsoAlignCmd? alignCmd)
        {
            if (!alignCmd.HasValue)
            {
                return;
            }

            if (ParentViewModel == null)
            {
                return;
            }

            await ParentViewModel.HandleWithUndoAndActive(() =>
            {
                var shapes = ParentViewModel.ShapeRange;

                if (shapes == null)
                {
                    return;
                }

                // The plugin's enum is cast by numeric value to the Office enum; a null range
                // makes the action do nothing.
                shapes.Align((Microsoft.Office.Core.MsoAlignCmd)alignCmd.Value, RelativeToSlide ? MsoTriState.msoTrue : MsoTriState.msoFalse);
            });
        }

        private bool CanAlign(MsoAlignCmd? alignCmd)
        {
            if (ParentViewModel == null)
            {
                return false;
            }

            // With zero or one shape, only slide-relative alignment makes sense, so the shown
            // value is forced true; otherwise the stored choice is restored. Example: one shape
            // shows true, then selecting three shapes with a stored false shows false again.
            _relativeToSlide = ParentViewModel.ShapesCount <= 1 || relativeToSlide;
            RaisePropertyChanged(() => RelativeToSlide);
            // CanUserChangeRelativeToSlide is false when the parent or its range is null, because
            // comparing null with 1 yields false.
            RaisePropertyChanged(() => CanUserChangeRelativeToSlide);

            return ParentViewModel.ShapesCount > 1;
        }
        #endregion

        #region 分布命令（属性和方法）
        IMvxCommand<MsoDistributeCmd?> distributeCommand;
        /// <summary>
        /// 分布命令
        /// </summary>
        public IMvxCommand<MsoDistributeCmd?> DistributeCommand => distributeCommand ?? (distributeCommand = new MvxCommand<MsoDistributeCmd?>(DoDistribute, CanDistribute));

        private async void DoDistribute(MsoDistributeCmd? distributeCmd)
        {
            if (!distributeCmd.HasValue)
            {
                return;
            }

            if (ParentViewModel == null)
            {
                return;
            }

            await ParentViewModel.HandleWithUndoAndActive(() =>
            {
                var shapes = ParentViewModel.ShapeRange;

                if (shapes == null)
                {
                    return;
                }

                shapes.Distribute((Microsoft.Office.Core.MsoDistributeCmd)distributeCmd.Value, RelativeToSlide ? MsoTriState.msoTrue : MsoTriState.msoFalse);
            });
        }

        private bool CanDistribute(MsoDistributeCmd? distributeCmd)
        {
            if (ParentViewModel == null)
            {
                return false;
            }

            // Three or more shapes can be spaced among themselves, but exactly two only across the
            // slide. Example: two shapes with RelativeToSlide false disables the command.
            return ParentViewModel.ShapesCount >= 3
                || (ParentViewModel.ShapesCount == 2 && RelativeToSlide);
        }
        #endregion
    }
}
