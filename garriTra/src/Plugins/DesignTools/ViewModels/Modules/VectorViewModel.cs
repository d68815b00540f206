/*
 * Exposes PowerPoint vector-editing actions as MvvmCross commands: Boolean merging of shapes,
 * ungrouping a single shape, converting text to shapes, converting autoshapes to freeforms, and
 * intersecting shapes with a slide-sized rectangle. Each execute delegate returns early when there
 * is no parent view model, then hands its work to ParentViewModel.HandleWithUndoAndActive under
 * the command's name. Each can-execute delegate inspects the current ParentViewModel.ShapeRange to
 * decide whether the command is available. The worker methods read the selection again when they
 * run, so they act on whatever is selected at that moment.
 */
using garriTra.Plugins.DesignTools.ProducerHelper;
using garriTra.Helpers.SlideHelper;
using garriTra.Helpers.ShapesHelper;
using ApplicationHelper = garriTra.Helpers.ApplicationHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.Commands;
using Vanara.Extensions.Reflection;
using garriTra.Helpers;
using garriTra.Plugins.DesignTools.Models;
using MsoMergeCmd = garriTra.Plugins.DesignTools.Models.Vector.MsoMergeCmd;

namespace garriTra.Plugins.DesignTools.ViewModels.Modules
{
    public class VectorViewModel : BasicViewModel
    {
        #region Commands

        /// <summary>
        /// Backing fields stay null until the matching property is first read, which creates the
        /// command and caches it for later reads.
        /// </summary>
        private IMvxCommand<MsoMergeCmd?> _mergeShapesCommand;
        private IMvxCommand _releaseCompoundPathCommand;
        private IMvxCommand _convertTextToVectorCommand;
        private IMvxCommand _convertToFreeFormCommand;
        private IMvxCommand _intersectShapesToSlideCommand;

        public IMvxCommand<MsoMergeCmd?> MergeShapesCommand => _mergeShapesCommand ?? (_mergeShapesCommand = new MvxCommand<MsoMergeCmd?>(
            async (a) =>
            {
                if (!a.HasValue || ParentViewModel == null)
                {
                    return;
                }
                await ParentViewModel.HandleWithUndoAndActive(() =>
                {
                    var shapeRange = ParentViewModel.ShapeRange;
                    if (shapeRange == null)
                    {
                        return;
                    }
                    // The cast converts by underlying numeric value, so the values of the model
                    // enum decide which Office merge operation runs.
                    shapeRange.MergeShapes((Microsoft.Office.Core.MsoMergeCmd)a.Value, null);
                }, nameof(MergeShapesCommand));
            },
            a =>
            {
                // Needs at least two selected shapes and no groups among them; the `is true`
                // comparison turns a null ShapeRange into false.
                return ParentViewModel?.IsTwoOrMoreShapesSelected == true
                  && ParentViewModel.ShapeRange?.OfType<Microsoft.Office.Interop.PowerPoint.Shape>()
                      .All(shape => shape.Type != MsoShapeType.msoGroup) is true;
            }));

        public IMvxCommand ReleaseCompoundPathCommand => _releaseCompoundPathCommand ?? (_releaseCompoundPathCommand = new MvxCommand(
            async () =>
            {
                if (ParentViewModel == null)
                {
                    return;
                }
                await ParentViewModel.HandleWithUndoAndActive(releaseCompoundPath, nameof(ReleaseCompoundPathCommand));
            },
            () =>
            {
                // Available only for exactly one selected shape that is an autoshape or a
                // freeform.
                return ParentViewModel?.ShapeRange?.Count == 1
                 && ParentViewModel.ShapeRange.OfType<Microsoft.Office.Interop.PowerPoint.Shape>()
                     .All(shape => shape.Type == MsoShapeType.msoAutoShape || shape.Type == MsoShapeType.msoFreeform);
            }));

        public IMvxCommand ConvertTextToVectorCommand => _convertTextToVectorCommand ?? (_convertTextToVectorCommand = new MvxCommand(
            async () =>
            {
                if (ParentViewModel == null)
                {
                    return;
                }
                await ParentViewModel.HandleWithUndoAndActive(convertTextToVector, nameof(ConvertTextToVectorCommand));
            },
            () =>
            {
                // Requires a single selected shape and is unavailable under WPS.
                if (ParentViewModel?.ShapeRange?.Count != 1 || ApplicationHelper.VersionHelper.GetVersion(Application) == ApplicationHelper.Version.Wps)
                {
                    return false;
                }
                // Any exception while reading the shape's text properties makes the command
                // unavailable instead of propagating.
                try
                {
                    // ShapeRange indexing is 1-based, so this reads the only selected shape.
                    var shape = ParentViewModel.ShapeRange[1];
                    return shape.Type != MsoShapeType.msoGroup
                      && shape.Type != MsoShapeType.msoPlaceholder
                      && shape.HasTextFrame == MsoTriState.msoTrue
                      && shape.TextFrame.HasText == MsoTriState.msoTrue
                      && !string.IsNullOrEmpty(shape.TextFrame.TextRange.Text);
                }
                catch (Exception)
                {
                    return false;
                }
            }));

        public IMvxCommand ConvertToFreeFormCommand => _convertToFreeFormCommand ?? (_convertToFreeFormCommand = new MvxCommand(
            async () =>
            {
                if (ParentViewModel == null)
                {
                    return;
                }
                await ParentViewModel.HandleWithUndoAndActive(convertToFreeForm, nameof(ConvertToFreeFormCommand));
            },
            () =>
            {
                // Every selected shape must be an autoshape; a null ShapeRange yields false
                // through the `is true` comparison.
                return ParentViewModel?.IsShapeSelected == true
                  && ParentViewModel.ShapeRange?.OfType<Microsoft.Office.Interop.PowerPoint.Shape>()
                      .All(shape => shape.Type == MsoShapeType.msoAutoShape) is true;
            }));

        /// <summary>
        /// Built as an MvxAsyncCommand, unlike the other commands, which use MvxCommand with an
        /// async lambda.
        /// </summary>
        public IMvxCommand IntersectShapesToSlideCommand => _intersectShapesToSlideCommand ?? (_intersectShapesToSlideCommand = new MvxAsyncCommand(
            async () =>
            {
                if (ParentViewModel == null)
                {
                    return;
                }
                await ParentViewModel.HandleWithUndoAndActive(intersectShapesToSlide, nameof(IntersectShapesToSlideCommand));
            },
            () =>
            {
                // shapes is null when nothing is selected, and the `is true` check below then
                // makes the command unavailable.
                var shapes = ParentViewModel?.ShapeRange?.OfType<Microsoft.Office.Interop.PowerPoint.Shape>();
                return ParentViewModel?.IsShapeSelected == true
                  && ApplicationHelper.VersionHelper.GetVersion(Application) != ApplicationHelper.Version.Wps
                  && shapes?.All(x => x.Type != MsoShapeType.msoPlaceholder && x.Type != MsoShapeType.msoGroup) is true;
            }));

        #endregion
        /// <summary>
        /// Registers the module as the Vector design-tools kind, with WPS as the minimum version.
        /// </summary>
        public VectorViewModel() : base(DesignToolsKind.Vector, minVersion: (ApplicationHelper.Version.Wps))
        {
        }

        private void releaseCompoundPath()
        {
            // Ungroups only the first shape of the range; the can-execute check limits the range
            // to one shape.
            var shapeRange = (ParentViewModel?.ShapeRange);
            if (shapeRange != null)
                shapeRange[1].Ungroup();
        }

        private void convertTextToVector()
        {
            // Each selected shape is passed in turn to TextToShapeConverter.ConvertToShape.
            foreach (var shape in ParentViewModel?.ShapeRange?.OfType<Microsoft.Office.Interop.PowerPoint.Shape>()!)
            {
                TextToShapeConverter.ConvertToShape(shape);
            }
        }

        private void convertToFreeForm()
        {
            foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in ParentViewModel?.ShapeRange?.OfType<Microsoft.Office.Interop.PowerPoint.Shape>()!)
            {
                // Each selected shape is converted separately by PowerPoint's own
                // ConvertToFreeform.
                shape.ConvertToFreeform();
            }
        }

        private void intersectShapesToSlide()
        {
            // The parent of the selection is used as the slide, and its size defines a rectangle
            // covering the whole slide from the origin.
            object slide = ParentViewModel!.ShapeRange!.Parent;
            var size = SlideSizeHelper.GetSlideSize(slide);
            var width = (float)size.Width;
            var height = (float)size.Height;
            // Only autoshapes, freeforms, pictures and text boxes are processed; other selected
            // shapes are skipped. For example, a selection holding a picture and a table processes
            // only the picture.
            List<Microsoft.Office.Interop.PowerPoint.Shape> shapeItems = ParentViewModel!.ShapeRange!.OfType<Microsoft.Office.Interop.PowerPoint.Shape>()
                .Where(x =>
                    x != null &&
                    (x.Type == MsoShapeType.msoAutoShape || x.Type == MsoShapeType.msoFreeform ||
                     x.Type == MsoShapeType.msoPicture || x.Type == MsoShapeType.msoTextBox))
                .ToList();
            // The slide is typed as object, so its Shapes are read through reflection rather than a
            // typed property.
            var shapes = slide.GetPropertyValue<Microsoft.Office.Interop.PowerPoint.Shapes>("Shapes");

            foreach (var item in shapeItems)
            {
                // Each item gets its own new full-slide rectangle, so intersecting one item does
                // not consume the rectangle needed by the next.
                var s = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, width, height);
                item.Select(MsoTriState.msoTrue);
                // msoFalse adds the rectangle to the selection instead of replacing it.
                // The intersect command then acts on exactly these two shapes, and the loop repeats
                // once per item.
                s.Select(MsoTriState.msoFalse);
                // Runs the built-in ShapesIntersect command on the current two-shape selection,
                // which keeps only the part of the item inside the slide.
                Application?.CommandBars.ExecuteMso("ShapesIntersect");
            }
        }
    }
}
