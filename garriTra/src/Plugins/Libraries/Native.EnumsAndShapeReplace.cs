/*
 * Takes a shape or set of shapes from a presentation file on disk and places it on the current
 * slide in place of the user's selection. ShapeApply reads the first shape of the first slide. A
 * group is pasted, fitted into the selected shape's rectangle and given its stacking position, and
 * then the selection is deleted. Any other shape is turned into a stream and parsed as a locked
 * canvas, and UpdateCanvasLayout applies the result. ShapesApply pastes every shape of the first
 * slide so that their top-left corner sits at the selection's top-left corner. On failure both
 * methods log, close the source presentation, delete the file and rethrow.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using garriTra.Helpers;
using garriTra.Models.Plugin;
using Microsoft.Extensions.Logging;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using Vanara.Extensions.Reflection;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Plugins.Libraries.Helpers;
using Exception = System.Exception;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.Libraries
{
    public partial class Native : INative
    {
        public enum ColorSchemeScope
        {
            ActivePresentation,
            SelectedSlideRange,
        }

        public enum GenerateLayoutType
        {
            Title,
            Object,
            Agenda,
            SectionHeader,
            TitleOnly,
            Blank,
            Closing,
        }
        
        public enum GeneratePlaceholderType
        {
            Title,
            Subtitle,
            Body,
            Icon,
            Picture,
            Number,
            Bullet,
            Text,
        }

        public async System.Threading.Tasks.Task ShapeApply(ShapeApplyConfig config)
        {
            // The same file is deleted if anything later in the method throws.
            var context = config.FilePath;
            if (!File.Exists(context))
            {
                throw new FileNotFoundException(nameof(context));
            }

            Microsoft.Office.Interop.PowerPoint.Presentation presentation = null;

            try
            {
                var app = addin.Application;

                // Starts a new undo entry so the changes below are kept separate from earlier
                // edits in the undo history.
                app.StartNewUndoEntry();

                // The arguments set ReadOnly, Untitled and WithWindow to false, so the source
                // opens without a visible window.
                presentation = app.Presentations.Open(context, MsoTriState.msoFalse, MsoTriState.msoFalse,
                    MsoTriState.msoFalse);

                // An empty file or an empty first slide returns quietly and leaves the selection
                // as it is.
                if (presentation.Slides.Count < 1)
                {
                    presentation.Close();
                    return;
                }

                var shapes = presentation.Slides[1].Shapes;
                if (shapes.Count < 1)
                {
                    presentation.Close();
                    return;
                }

                var shape = shapes.Item(1);
                if (shape.Type == MsoShapeType.msoGroup)
                {
                    // A group replaces a single selected shape, so zero or several selected shapes
                    // make the method close the file and return.
                    var shapeRange = app.ActiveWindow.Selection.GetSelectedShapeRange(false);
                    if (shapeRange == null || shapeRange.Count != 1)
                    {
                        presentation.Close();
                        return;
                    }

                    object slide = shapeRange.Parent;
                    var sourceShape = shapeRange.Item(1);
                    // The rectangle and z-order are read before the selection is deleted, so the
                    // replacement can take them over.
                    var from = sourceShape.GetRect();
                    var zOrder = sourceShape.ZOrderPosition;

                    // The group is moved through the clipboard onto the slide that owns the
                    // selection.
                    shape.Copy();

                    var slideShapes = slide.GetPropertyValue<Shapes>(nameof(Slide.Shapes));
                    var pasted = slideShapes?.Paste();

                    presentation.Close();

                    var shapeNew = pasted.Item(1);
                    var to = shapeNew.GetRect();
                    // The new rectangle is computed from the pasted shape's size and the original
                    // rectangle using UniformToRect.
                    var destRect = ImageHelper.GetRect(to.Size, from, ImageHelper.Stretch.UniformToRect);

                    shapeNew.RestoreRect(destRect);

                    shapeNew.SetZOrderPosition(zOrder);

                    // The original is deleted last, after the replacement has taken its place and
                    // depth.
                    shapeRange.Delete();
                }
                else
                {
                    // UpdateCanvasLayout receives the parsed canvas and the application object.
                    var stream = shape.ToDataObject()?.ToMemoryStream();
                    stream.ParseLockedCanvas(x => UpdateCanvasLayout(x, app));
                    presentation?.Close();
                }
            }
            catch (Exception)
            {
                Mvx.IoCProvider.Resolve<ILogger>().LogError("ShapeApply failed");
                if (presentation != null)
                {
                    presentation.Close();
                }
                // The file is deleted only on failure, because the success path leaves it in
                // place.
                File.Delete(context);
                throw;
            }
            // The method awaits nothing else, so it completes synchronously.
            await System.Threading.Tasks.Task.CompletedTask;
        }

        public async System.Threading.Tasks.Task ShapesApply(ShapesApplyConfig config)
        {
            var context = config.FilePath;
            if (!File.Exists(context))
            {
                throw new FileNotFoundException(nameof(context));
            }

            Microsoft.Office.Interop.PowerPoint.Presentation presentation = null;

            try
            {
                var application = addin.Application;
                var window = application.ActiveWindow;
                // The slide is held as object, and its Shapes collection is reached through
                // GetPropertyValue.
                object slide = window?.View.Slide;
                if (window == null || slide == null)
                {
                    throw new Exception("slide 无效!");
                }

                var selection = window.Selection.ShapeRange;
                // The selection's bounds supply the target top-left corner for the pasted shapes.
                var bounds = selection.GetRect();

                presentation = application.Presentations.Open(context,
                    MsoTriState.msoFalse, MsoTriState.msoFalse,
                    MsoTriState.msoFalse);

                // Passing Missing to Range returns every shape on the first slide.
                var shapeRange = presentation.Slides[1].Shapes.Range(System.Type.Missing);
                // The empty check is recorded before the source is closed and its COM reference
                // released.
                var is_Empty = shapeRange.Count == 0;
                shapeRange.Copy();

                presentation.Close();
                if (Marshal.IsComObject(presentation)) Marshal.ReleaseComObject(presentation);

                window.Activate();

                // An empty source leaves the selection untouched.
                if (is_Empty) return;
                
                var shapes = slide.GetPropertyValue<Shapes>(nameof(Slide.Shapes)).Paste();
                var point = new Position(bounds.Left, bounds.Top);
                
                if (shapes != null && point != null)
                {
                    // The selection is removed only after the paste has returned shapes.
                    selection.Delete();

                    var array = shapes.OfType<Microsoft.Office.Interop.PowerPoint.Shape>().ToList();
                    // Every shape is shifted by the same amount, which keeps their relative
                    // layout. For example, lefts of 100 and 250 with a selection left of 40 become
                    // 40 and 190.
                    var offsetL = array.OrderBy(p => p.Left).Select(p => p.Left).FirstOrDefault();
                    var offsetT = array.OrderBy(p => p.Top).Select(p => p.Top).FirstOrDefault();
                    foreach (var item in array)
                    {
                        item.Left = item.Left - offsetL + (float)point.X;
                        item.Top = item.Top - offsetT + (float)point.Y;
                    }
                }
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, "ShapesApply failed");
                presentation?.Close();
                File.Delete(context);
                throw;
            }

            await System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
