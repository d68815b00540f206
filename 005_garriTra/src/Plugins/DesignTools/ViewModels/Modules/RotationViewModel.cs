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


        private IMvxCommand<MsoFlipCmd?> _flipCommand;

        public IMvxCommand<MsoFlipCmd?> FlipCommand =>
            _flipCommand ?? (_flipCommand = new MvxCommand<MsoFlipCmd?>(async flipCmd =>
            {
                // A null command argument does nothing.
                if (!flipCmd.HasValue) return;
                // CurrentSlide is checked again inside Task.Run because it may change while the
                // background work waits.
                if (CurrentSlide == null) return;
                await Task.Run(() =>
                {
                    // Range() with no argument takes every shape on the slide, not only the
                    // selected ones.
                    var shapes = CurrentSlide.Shapes.Range();
                    if (shapes == null) return;
                    shapes.Flip(flipCmd.Value);
                });
            }, flipCmd => CurrentSlide != null));


        private IMvxCommand<double?> _rotateCommand;

        public IMvxCommand<double?> RotateCommand =>
            _rotateCommand ?? (_rotateCommand = new MvxCommand<double?>(async rotation =>
            {
                if (!rotation.HasValue) return;
                if (CurrentSlide == null) return;
                await Task.Run(() =>
                {
                    var shapes = CurrentSlide.Shapes.Range();
                    if (shapes == null) return;
                    // Assigning Rotation sets every shape in the range to the same absolute angle
                    // rather than adding to each one's current angle; the double is narrowed to
                    // float.
                    shapes.Rotation = ((float)rotation.Value);
                });
            }, rotation => CurrentSlide != null));
    }
}
