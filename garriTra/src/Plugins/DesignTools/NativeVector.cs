/*
 * Runs vector-editing commands on the current PowerPoint selection: merging shapes, ungrouping,
 * converting text to shapes, converting autoshapes to freeforms, and clipping shapes to the slide.
 * Each public command taking an INative.Message hands its matching async worker to the message's
 * Try. Each worker does its PowerPoint work inside addin.Context.Invoke. The workers read the
 * active window's selection on every call, so they act on whatever is selected when they run, and
 * they share no state apart from the injected addin.
 */
#pragma warning disable CA1416

using garriTra.Plugins.DesignTools.ProducerHelper;
using garriTra.Helpers.SlideHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Models.Plugin;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Linq;
using System.Threading.Tasks;
using Vanara.Extensions.Reflection;
using shape = Microsoft.Office.Interop.PowerPoint.Shape;
using shapeRange = Microsoft.Office.Interop.PowerPoint.ShapeRange;

using Application = Microsoft.Office.Interop.PowerPoint.Application;
using DrawingColor = System.Drawing.Color;
using OfficeDrawing = Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools
{
    public class NativeVector(IAddin addin) : INativeDesignTools
    {
        #region Posters
        public object MergeShapes(INative.Message config) =>
            config.Try<MergeShapesConfig>(MergeShapesAsync);

        /// <summary>
        /// Merge Shapes
        /// </summary>
        public async Task MergeShapesAsync(MergeShapesConfig config) =>
            await addin.Context.Invoke(() =>
            {
                var shapes = addin.Context
                                  .ActiveWindow
                                  .Selection
                                  .ShapeRange;

                // The null-conditional call skips the merge when there is no shape range in the
                // selection.
                shapes?.TryMergesShape((Microsoft.Office.Core.MsoMergeCmd)config.MergeCmd);

            });

        public object ReleaseCompoundPath(INative.Message config) =>
            config.Try(ReleaseCompoundPathAsync);

        public async Task ReleaseCompoundPathAsync() =>
            await addin.Context.Invoke(() =>
            {
                var shapes = addin.Context
                                  .ActiveWindow
                                  .Selection
                                  .ShapeRange;
                if (shapes is null)
                    return;
                // Only the first shape of the range is ungrouped; the index is 1 because
                // PowerPoint collections start at 1.
                shapes[1].Ungroup();
            });

        public object ConvertTextToVector(INative.Message config) =>
            config.Try(ConvertTextToVectorAsync);


        public async Task ConvertTextToVectorAsync() =>
            await addin.Context.Invoke(() =>
            {
                // Groups and placeholders are excluded, as are shapes without a text frame or
                // text; a text box holding only spaces is dropped by the whitespace check.
                var shapes = addin.Context
                                   .ActiveWindow
                                   .Selection
                                   .ShapeRange?
                                   .OfType<Microsoft.Office.Interop.PowerPoint.Shape>()
                                   .Where(shape => shape.Type != MsoShapeType.msoGroup &&
                                                   shape.Type != MsoShapeType.msoPlaceholder &&
                                                   shape.HasTextFrame == MsoTriState.msoTrue &&
                                                   shape.TextFrame.HasText == MsoTriState.msoTrue &&
                                                   !string.IsNullOrWhiteSpace(shape.TextFrame.TextRange.Text));

                // Where never returns null, so this is null only when the selection has no shape
                // range.
                if (shapes is null)
                    return;

                // The Where filter is lazy, so each shape's text checks run as the loop reaches
                // it, just before that shape is converted.
                foreach (var shape in shapes)
                {
                    TextToShapeConverter.ConvertToShape(shape);
                }
            });

        public object ConvertToFreeForm(INative.Message config) =>
            config.Try(ConvertToFreeFormAsync);


        public async Task ConvertToFreeFormAsync() =>
            await addin.Context.Invoke(() =>
            {
                // Only autoshapes are kept, so pictures, text boxes and existing freeforms in the
                // selection are left untouched.
                var shapes = addin.Context
                                   .ActiveWindow
                                   .Selection
                                   .ShapeRange?
                                   .OfType<Microsoft.Office.Interop.PowerPoint.Shape>()
                                   .Where(x => x.Type == MsoShapeType.msoAutoShape);

                if (shapes is null)
                    return;

                foreach (var shape in shapes)
                {
                    shape.ConvertToFreeform();
                }
            });

        public object IntersectShapesToSlide(INative.Message config) =>
            config.Try(IntersectShapesToSlideAsync);  

        public async Task IntersectShapesToSlideAsync() =>
            await addin.Context.Invoke(() =>
            {
                var currentSlide = addin.Context.ActiveWindow.View.Slide;

                // The slide size gives the rectangle used below to cover the whole slide, so each
                // intersection keeps only the part of a shape inside the slide bounds.
                var viewSize = SlideSizeHelper.GetSlideSize(currentSlide);
                var width = (float)viewSize.Width;
                var height = (float)viewSize.Height;

                var selectedShapes = addin.Context.ActiveWindow.Selection.ShapeRange?
                                                .OfType<Microsoft.Office.Interop.PowerPoint.Shape>()
                                                .Where(shape => shape is not null &&
                         shape.Type is MsoShapeType.msoAutoShape or
                         MsoShapeType.msoFreeform or
                         MsoShapeType.msoPicture or
                         MsoShapeType.msoTextBox)
                                                .ToList();

                if (selectedShapes is null)
                    return;

                // The slide's Shapes collection is read by property name through Vanara's
                // reflection helper rather than as a typed member.
                var shapesContainer = currentSlide.GetPropertyValue<Microsoft.Office.Interop.PowerPoint.Shapes>("Shapes");

                foreach (var selectedShape in selectedShapes)
                {
                    // A fresh slide-sized rectangle at the origin is added for every selected
                    // shape, because the intersect command uses up the shapes it is given.
                    var slide = shapesContainer.AddShape(MsoAutoShapeType.msoShapeRectangle, 0.0f, 0.0f, width, height);
                    // Selecting the shape with replace set to true clears the old selection.
                    // Adding the rectangle with replace false then leaves exactly these two shapes
                    // selected for the intersect.
                    selectedShape.Select(MsoTriState.msoTrue);
                    slide.Select(MsoTriState.msoFalse);
                    var app = addin.Context;
                    if (app == null)
                        continue;
                    app.CommandBars.ExecuteMso("ShapesIntersect");
                }

            });
       

        /// <summary>
        /// Carries the merge operation chosen by the caller, passed straight to the shape-range
        /// merge helper.
        /// </summary>
        public record MergeShapesConfig(MsoMergeCmd MergeCmd);
        #endregion
    }
}
