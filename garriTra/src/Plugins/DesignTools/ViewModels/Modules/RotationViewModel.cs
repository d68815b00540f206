/*
 * Exposes two commands that flip or rotate the shapes currently selected in PowerPoint, as given
 * by the parent view model's ShapeRange. Each command checks that selection before and inside a
 * Task.Run call, then applies one Interop call to the whole range at once.
 */
using ApplicationHelper = garriTra.Helpers.ApplicationHelper;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.Commands;
using MvvmCross.Logging;
using System;
using System.Threading.Tasks;
using garriTra.Helpers;
using garriTra.Models;
using garriTra.Plugins.DesignTools.Models;
using garriTra.Plugins.DesignTools.Models.Rotation;

namespace garriTra.Plugins.DesignTools.ViewModels.Modules
{
    public class RotationViewModel : BasicViewModel
    {
        public RotationViewModel() : base(DesignToolsKind.Rotation, ApplicationHelper.Version.PowerPoint2010, 1)
        {
        }


        /// <summary>
        /// Built on first access of FlipCommand and reused afterwards, so bindings keep one
        /// instance.
        /// </summary>
        private IMvxCommand<MsoFlipCmd?> _flipCommand;

        public IMvxCommand<MsoFlipCmd?> FlipCommand =>
            _flipCommand ?? (_flipCommand = new MvxCommand<MsoFlipCmd?>(async flipCmd =>
            {
                // A null command argument does nothing.
                if (!flipCmd.HasValue) return;
                // The selection is read again inside Task.Run because it may change while the
                // background work waits.
                if (ParentViewModel?.ShapeRange == null) return;
                await Task.Run(() =>
                {
                    var shapes = ParentViewModel?.ShapeRange;
                    if (shapes == null) return;
                    // The cast converts between the two enum types by numeric value, so each
                    // member of the local MsoFlipCmd must match the Office one.
                    shapes.Flip((Microsoft.Office.Core.MsoFlipCmd)flipCmd.Value);
                });
            }, flipCmd => ParentViewModel?.ShapeRange != null));


        private IMvxCommand<double?> _rotateCommand;

        /// <summary>
        /// Like FlipCommand, it reports itself executable only while a selection exists, and a null
        /// angle is ignored.
        /// </summary>
        public IMvxCommand<double?> RotateCommand =>
            _rotateCommand ?? (_rotateCommand = new MvxCommand<double?>(async rotation =>
            {
                if (!rotation.HasValue) return;
                if (ParentViewModel?.ShapeRange == null) return;
                await Task.Run(() =>
                {
                    var shapes = ParentViewModel?.ShapeRange;
                    if (shapes == null) return;
                    // The angle is added to each selected shape's current one, so 30 turns a shape at 10
                    // degrees to 40.
                    shapes.IncrementRotation((float)rotation.Value);
                });
            }, rotation => ParentViewModel?.ShapeRange != null));
    }
}
