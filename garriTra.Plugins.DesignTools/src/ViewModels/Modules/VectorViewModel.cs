/*
 * Exposes four PowerPoint shape commands to the view: merging shapes, releasing a compound path,
 * converting text to vector shapes, and converting auto shapes to freeforms. Each command is
 * created on first access and then reused. Each is paired with a predicate that reads the
 * selection state of ParentViewModel. Each action hands its work and a failure message to
 * ParentViewModel.HandleWithUndoAndActive.
 */
using AddinExpress.PP;
using garriTra.Helpers;
using garriTra.Helpers.ShapesHelper;
using garriTra.Plugins.DesignTools.Models;
using garriTra.Plugins.DesignTools.Models.Vector;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.Commands;
using System;
using System.Linq;

namespace garriTra.Plugins.DesignTools.ViewModels.Modules
{
    public class VectorViewModel : BasicViewModel
    {
        public VectorViewModel() : base(DesignToolsKind.Vector, ApplicationHelper.Version.pptx2007)
        {
            
        }

        private IMvxCommand<MsoMergeCmd?> _mergeShapesCommand;
        /// <summary>
        /// The command is built on the first read and stored in the field, so every later read
        /// returns the same instance.
        /// </summary>
        public IMvxCommand<MsoMergeCmd?> MergeShapesCommand
            => _mergeShapesCommand ?? (_mergeShapesCommand = new MvxCommand<MsoMergeCmd?>(merge, canMerge));
        private async void merge(MsoMergeCmd? mergeCmd)
        {
            // A null parameter means no merge kind was chosen, so nothing runs and mergeCmd.Value
            // below is never read on null.
            if(mergeCmd == null) return;

            await ParentViewModel.HandleWithUndoAndActive(
                () => {
                    ShapesHelper.MergeShapesHelper.TryMergesShape(ParentViewModel.ShapeRange, mergeCmd.Value);
                },
                "fail to merge shapes");
        }
        private bool canMerge(MsoMergeCmd? d)
        {
            var ShapeRange = ParentViewModel.ShapeRange;
            bool flag = ParentViewModel.IsTwoOrMoreShapesSelected && ShapeRange != null;
            // Merging needs at least two selected shapes and a non-null range, and any group in
            // the selection disables it; for example, two rectangles plus one group gives false.
            return flag ? ShapeRange.OfType<Shape>().All(shape => shape.Type != MsoShapeType.msoGroup) : false;
        }

        private IMvxCommand _releaseCompoundPathCommand;
        public IMvxCommand ReleaseCompoundPathCommand =>
            _releaseCompoundPathCommand ?? (_releaseCompoundPathCommand = new MvxCommand(release, canRelease));
        private async void release()
        {
            await ParentViewModel.HandleWithUndoAndActive(
                () => {
                    if (ParentViewModel.ShapeRange is ShapeRange shapeRange)
                    {
                        // PowerPoint collections are 1-based, so index 1 is the first shape, and
                        // canRelease allows only a one-shape selection.
                        ShapesHelper.MergeShapesHelper.ReleaseCompoundPath(shapeRange[1]);
                    }
                },
                "fail to release compound path");
        }
        private bool canRelease()
        {
            // A null range makes the count comparison null != 1, which is true, so the method
            // returns false without dereferencing the range.
            if (ParentViewModel.ShapeRange?.Count != 1) return false;

            var ShapeRange = ParentViewModel.ShapeRange;
            // The single selected shape must be a freeform or an auto shape.
            return ShapeRange.OfType<Shape>().All(shape => shape.Type == MsoShapeType.msoFreeform || shape.Type == MsoShapeType.msoAutoShape );
        }

        private IMvxCommand _convertTextToVectorCommand;
        public IMvxCommand ConvertTextToVectorCommand =>
            _convertTextToVectorCommand ?? (_convertTextToVectorCommand = new MvxCommand(convertTextToVector, canConvertTextToVector));
        private async void convertTextToVector()
        {
            await ParentViewModel.HandleWithUndoAndActive(
                () =>
                {
                    // The loop covers every shape in the range, though canConvertTextToVector
                    // enables the command only for a single shape.
                    foreach (var item in ParentViewModel.ShapeRange.OfType<Shape>())
                    {
                        ShapesHelper.TextHelper.TextAutoShape(item);
                    }
                },
                "fail to convert text to shape");
        }
        private bool canConvertTextToVector()
        {
            if (ParentViewModel.ShapeRange?.Count != 1 || ParentViewModel.IsChildShapeRange)
                return false;
            // Any exception while reading the shape's properties disables the command instead of
            // propagating.
            try
            {
                var shape = ParentViewModel.ShapeRange[1];
                // The shape must be neither a group nor a placeholder, must have a text frame, and
                // must hold text that is not only whitespace.
                return shape.Type != MsoShapeType.msoGroup
                    && shape.Type != MsoShapeType.msoPlaceholder
                    && shape.HasTextFrame == MsoTriState.msoTrue
                    && shape.TextFrame.HasText == MsoTriState.msoTrue
                    && !string.IsNullOrWhiteSpace(shape.TextFrame.TextRange.Text);
            }
            catch (Exception) { return false; }
        }

        private IMvxCommand _convertToFreeFormCommand;
        public IMvxCommand ConvertToFreeFormCommand =>
            _convertToFreeFormCommand ?? (_convertToFreeFormCommand = new MvxCommand(convertToFreeForm, canConvertToFreeForm));
        private async void convertToFreeForm()
        {
            await ParentViewModel.HandleWithUndoAndActive(
                () =>
                {
                    foreach (var item in ParentViewModel.ShapeRange.OfType<Shape>())
                    {
                        ShapesHelper.NodesHelper.ConvertToFreeform(item);
                    }
                },
                "fail to convert auto shape to free form");
        }
        private bool canConvertToFreeForm()
        {
            if (ParentViewModel.IsShapeSelected)
            {
                var s = ParentViewModel.ShapeRange;
                // A null range yields false through the ?? operator, and a range whose shapes are
                // all auto shapes yields true.
                return s?.OfType<Shape>().All(shape => shape.Type == MsoShapeType.msoAutoShape) ?? false;
            }

            return false;
        }
    }
}
