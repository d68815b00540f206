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

        private IMvxCommand<MsoMergeCmd?> _mergeShapesCommand;
        private IMvxCommand _releaseCompoundPathCommand;
        private IMvxCommand _convertTextToVectorCommand;
        private IMvxCommand _convertToFreeFormCommand;
        private IMvxCommand _intersectShapesToSlideCommand;

        public IMvxCommand<MsoMergeCmd?> MergeShapesCommand => _mergeShapesCommand ?? (_mergeShapesCommand = new MvxCommand<MsoMergeCmd?>(
            async (a) =>
            {
                // A null argument means no merge kind was chosen, so nothing runs.
                if (!a.HasValue || PathParent == null)
                {
                    return;
                }
                await PathParent.RunAsync(() =>
                {
                    var shapeRange = PathParent.ShapeRange;
                    if (shapeRange == null)
                    {
                        return;
                    }
                    // The cast assumes the add-in's MsoMergeCmd has the same numeric values as the
                    // Office enum.
                    shapeRange.MergeShapes((Microsoft.Office.Core.MsoMergeCmd)a.Value, null);
                }, nameof(MergeShapesCommand));
            },
            a =>
            {
                // Merging needs at least two shapes and accepts no groups.
                return PathParent?.HasMultipleSelectedShapes == true
                  && PathParent.ShapeRange?.OfType<Microsoft.Office.Interop.PowerPoint.Shape>()
                      .All(shape => shape.Type != MsoShapeType.msoGroup) is true;
            }));

        public IMvxCommand ReleaseCompoundPathCommand => _releaseCompoundPathCommand ?? (_releaseCompoundPathCommand = new MvxCommand(
            async () =>
            {
                if (PathParent == null)
                {
                    return;
                }
                await PathParent.RunAsync(releaseCompoundPath, nameof(ReleaseCompoundPathCommand));
            },
            () =>
            {
                // Enabled only for one auto shape or freeform, because releaseCompoundPath
                // ungroups just the first item.
                return PathParent?.ShapeRange?.Count == 1
                 && PathParent.ShapeRange.OfType<Microsoft.Office.Interop.PowerPoint.Shape>()
                     .All(shape => shape.Type == MsoShapeType.msoAutoShape || shape.Type == MsoShapeType.msoFreeform);
            }));

        public IMvxCommand ConvertTextToVectorCommand => _convertTextToVectorCommand ?? (_convertTextToVectorCommand = new MvxCommand(
            async () =>
            {
                if (PathParent == null)
                {
                    return;
                }
                await PathParent.RunAsync(convertTextToVector, nameof(ConvertTextToVectorCommand));
            },
            () =>
            {
                // Disabled under WPS and unless exactly one shape is selected.
                if (PathParent?.ShapeRange?.Count != 1 || PathParent.IsWps)
                {
                    return false;
                }
                // Text-frame properties can throw for some shapes, so any exception just leaves
                // the command disabled.
                try
                {
                    var shape = PathParent.ShapeRange[1];
                    // Groups and placeholders are excluded, and the shape must contain non-empty
                    // text.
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
                if (PathParent == null)
                {
                    return;
                }
                await PathParent.RunAsync(convertToFreeForm, nameof(ConvertToFreeFormCommand));
            },
            () =>
            {
                // Every selected shape must be an auto shape; any other type disables the whole
                // command.
                return PathParent?.HasSelectedShapes == true
                  && PathParent.ShapeRange?.OfType<Microsoft.Office.Interop.PowerPoint.Shape>()
                      .All(shape => shape.Type == MsoShapeType.msoAutoShape) is true;
            }));

        public IMvxCommand IntersectShapesToSlideCommand => _intersectShapesToSlideCommand ?? (_intersectShapesToSlideCommand = new MvxAsyncCommand(
            async () =>
            {
                if (PathParent == null)
                {
                    return;
                }
                await PathParent.RunAsync(intersectShapesToSlide, nameof(IntersectShapesToSlideCommand));
            },
            () =>
            {
                var shapes = PathParent?.ShapeRange?.OfType<Microsoft.Office.Interop.PowerPoint.Shape>();
                // Placeholders and groups anywhere in the selection disable clipping, and it is
                // unavailable under WPS.
                return PathParent?.HasSelectedShapes == true
                  && !PathParent.IsWps
                  && shapes?.All(x => x.Type != MsoShapeType.msoPlaceholder && x.Type != MsoShapeType.msoGroup) is true;
            }));

        #endregion
        public VectorViewModel() : base(DesignToolsKind.Vector, version: (ApplicationHelper.Version.Wps))
        {
        }

        private void releaseCompoundPath()
        {
            var shapeRange = (PathParent?.ShapeRange);
            if (shapeRange != null)
                shapeRange[1].Ungroup();
        }

        private void convertTextToVector()
        {
            foreach (var shape in PathParent?.ShapeRange?.OfType<Microsoft.Office.Interop.PowerPoint.Shape>()!)
            {
                shape.ConvertToShape();
            }
        }

        private void convertToFreeForm()
        {
            foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in PathParent?.ShapeRange?.OfType<Microsoft.Office.Interop.PowerPoint.Shape>()!)
            {
                shape.ConvertToFreeFormSafty();
            }
        }

        private void intersectShapesToSlide()
        {
            // ShapeRange.Parent is used as the slide that holds the selection.
            object slide = PathParent!.ShapeRange!.Parent;
            var size = slide.GetSlideSize();
            var width = (float)size.Width;
            var height = (float)size.Height;
            // The list is built before the loop because every pass changes the selection and adds
            // shapes, which would otherwise alter what ShapeRange returns. Selected shapes of
            // other types are skipped without notice.
            List<Microsoft.Office.Interop.PowerPoint.Shape> shapeItems = PathParent!.ShapeRange!.OfType<Microsoft.Office.Interop.PowerPoint.Shape>()
                .Where(x =>
                    x != null &&
                    (x.Type == MsoShapeType.msoAutoShape || x.Type == MsoShapeType.msoFreeform ||
                     x.Type == MsoShapeType.msoPicture || x.Type == MsoShapeType.msoTextBox))
                .ToList();
            // The slide is typed as object, so its Parent is read through reflection rather than a
            // typed property.
            var shapes = slide.GetPropertyValue<Microsoft.Office.Interop.PowerPoint.Shapes>("Parent");

            foreach (var item in shapeItems)
            {
                // The rectangle starts at 0,0 and takes the slide's width and height, so
                // intersecting with it cuts away whatever lies outside the slide. On a 960×540
                // slide, a shape spanning 900–1000 horizontally keeps only 900–960.
                var s = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, width, height);
                // Selecting the item with msoTrue replaces the current selection, so the next
                // steps work on this item alone.
                item.Select(MsoTriState.msoTrue);
                // msoFalse adds the rectangle to the selection instead of replacing it.
                // IntersectCommand then acts on exactly these two shapes, and the loop repeats
                // once per item.
                s.Select(MsoTriState.msoFalse);
                App?.CommandBars.ExecuteMso("IntersectCommand");
            }
        }
    }
}
