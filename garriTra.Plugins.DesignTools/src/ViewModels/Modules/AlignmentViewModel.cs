/*
 * Runs alignment and distribution on the current shape selection. Two lazily built commands pass
 * an Office align or distribute instruction to the parent view model, which runs it inside its
 * undo-and-activate wrapper. Both commands send the RelativeToSlide flag as the relative-to-slide
 * tri-state. The align command's availability check recomputes that flag. The distribute command's
 * availability depends on it.
 */
using System;
using System.Runtime.CompilerServices;
using MvvmCross.Commands;
using garriTra.Helpers.DialogHelper;
using garriTra.Plugins.DesignTools.Models;
using garriTra.Plugins.DesignTools.Models.Alignment;
using Microsoft.Office.Core;

namespace garriTra.Plugins.DesignTools.ViewModels.Modules
{
    /// <summary>
    /// 对齐模块 ViewModel
    /// </summary>
    public class AlignmentViewModel : BasicViewModel
    {
        #region Private Fields

        private IMvxCommand<MsoAlignCmd?> _alignCommand;
        private IMvxCommand<MsoDistributeCmd?> _distributeCommand;
        private bool _relativeToSlide;
        /// <summary>
        /// Keeps a true that the user chose. Setting RelativeToSlide to false clears it, so only an
        /// explicit true survives the recomputation in the align availability check.
        /// </summary>
        private bool _hasUserSetManually;

        #endregion

        #region Constructors

        /// <inheritdoc />
        public AlignmentViewModel() : base(DesignToolsKind.Alignment) { }

        #endregion

        #region Public Properties

        /// <summary>
        /// 是否相对于页面
        /// </summary>
        public bool RelativeToSlide
        {
            get => _relativeToSlide;
            set
            {
                // SetProperty returns false for an unchanged value, so nothing below runs on a
                // repeated assignment.
                if (!SetProperty(ref _relativeToSlide, value)) return;
                _hasUserSetManually = value;
                // With exactly two shapes, distributing is allowed only relative to the slide, so
                // the distribute availability must be checked again.
                DistributeCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// 可否调整相对于页面的值
        /// </summary>
        public bool CanUserChangeRelativeToSlide => ParentViewModel.ShapesCount > 1;

        /// <summary>
        /// 对齐命令
        /// </summary>
        public IMvxCommand<MsoAlignCmd?> AlignCommand => _alignCommand ?? (
            _alignCommand = new MvxCommand<MsoAlignCmd?>(
                async c =>
                {
                    if (!c.HasValue) return;
                    await ParentViewModel.HandleWithUndoAndActive(
                        () =>
                        {
                            var temp = ParentViewModel.ShapeRange;
                            if (temp == null) return;
                            temp.Align(c.Value, RelativeToSlide ? MsoTriState.msoTrue : MsoTriState.msoFalse);
                        },
                        "fail to align shapes");
                },
                c =>
                {
                    // Writes the field directly so the manual flag is left untouched. Example: one
                    // selected shape forces true; three shapes with no manual choice give false.
                    // The notifications then refresh the bound check box and its enabled state.
                    _relativeToSlide = ParentViewModel.ShapesCount <= 1 || _hasUserSetManually;
                    RaisePropertyChanged(() => RelativeToSlide);
                    RaisePropertyChanged(() => CanUserChangeRelativeToSlide);
                    return ParentViewModel.IsShapeSelected;
                }));

        /// <summary>
        /// 分布命令
        /// </summary>
        public IMvxCommand<MsoDistributeCmd?> DistributeCommand => _distributeCommand ?? (
            _distributeCommand = new MvxCommand<MsoDistributeCmd?>(async d =>
                {
                    if (!d.HasValue) return;
                    // The availability check below requires three or more shapes, or exactly two
                    // with RelativeToSlide set. For example, two shapes with the flag off keep
                    // this command disabled.
                    await ParentViewModel.HandleWithUndoAndActive(() =>
                        {
                            var temp = ParentViewModel.ShapeRange;
                            if (temp == null) return;
                            temp.Distribute(d.Value, RelativeToSlide ? MsoTriState.msoTrue : MsoTriState.msoFalse);
                        },
                        "fail to distribute shapes");
                },
                _ => ParentViewModel.IsThreeOrMoreShapesSelected || (
                    ParentViewModel.IsTwoShapesSelected && RelativeToSlide)));

        #endregion
    }
}
