/*
 * Inserts the first slide of a presentation file into the slide shown in PowerPoint's active
 * window, or copies that slide's shapes onto it. The file is opened with no window of its own.
 * ApplySlide either pastes the whole slide into the view or pastes its shapes onto the current
 * slide and fits them to the target slide size. ApplyShapes pastes the shapes through the
 * clipboard and can shift them to an anchor point. On any failure, both methods log the error,
 * close the file, delete it and rethrow.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Linq;
using System.Net.Http;
using System.Windows;
using garriTra.Models.Plugin;
using Microsoft.Extensions.Logging;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Vanara.Extensions.Reflection;
using MvvmCross;
using Newtonsoft.Json;
using garriTra.ViewModels;
using Vanara.PInvoke;
using garriTra.Helpers.ShapesHelper;
using garriTra.Helpers.SlideHelper;

namespace garriTra.Plugins.Libraries
{
    public partial class Native : INative
    {
        public async Task ApplySlide(SlideApplyConfig config)
        {
            var filePath = config.FilePath;
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("Cannot apply slide by a missing file");
            }

            Microsoft.Office.Interop.PowerPoint.Presentation presentation = null;
            try
            {
                var app = addin.Application;
                var window = app.ActiveWindow;
                object current = window?.View.Slide;
                // The view must show a single Slide object; otherwise this throws before the file
                // is opened or anything is copied.
                if (window == null || !(current is Slide slide))
                {
                    throw new Exception("Cannot get slide value. Please choose slide and try again.");
                }

                var targetPresentation = window.Presentation;
                var slideIndex = slide.SlideIndex;
                // Groups the following insert or paste into one undo step in the target
                // presentation.
                app.StartNewUndoEntry();
                presentation = app.Presentations.Open(filePath, MsoTriState.msoFalse, MsoTriState.msoFalse,
                    MsoTriState.msoFalse);
                // Slide collections are 1-based, so this is the file's first slide; any later
                // slides are ignored.
                var templateSlide = presentation.Slides[1];
                var templateSize = presentation.GetSlideSize();
                var shapes = templateSlide.Shapes.Range(Type.Missing);
                // The template shapes' bounds are read before any copy, for fitting the pasted
                // range later.
                var bounds = shapes.GetRect();
                Microsoft.Office.Interop.PowerPoint.ShapeRange pasted = null;
                if (config.AutoNewSlide)
                {
                    try
                    {
                        // On this path pasted stays null, so the pasted slide is not refitted.
                        templateSlide.Copy();
                        if (window != null)
                            window.View.Paste();
                        if (window != null)
                            window.Selection.Unselect();
                    }
                    catch (Exception e)
                    {
                        Mvx.IoCProvider.Resolve<ILogger>().LogError(e, "");
                        // Inserts slide 1 of the file after the current slide, so a current slide
                        // 3 gives a new slide 4, whose shapes all become the range to fit.
                        targetPresentation.Slides.InsertFromFile(filePath, slideIndex, 1, 1);
                        slide = targetPresentation.Slides[slideIndex + 1];
                        slide.Select();
                        pasted = slide.Shapes.Range(Type.Missing);
                    }
                }
                else if (shapes.Count > 0)
                {
                    // Only reached without AutoNewSlide; an empty template slide pastes nothing.
                    shapes.Copy();
                    pasted = slide.Shapes.Paste();
                }

                if (pasted != null)
                {
                    var slideSize = targetPresentation.GetSlideSize();
                    // Derives the target rectangle from the template slide size, the template
                    // shapes' bounds and the target slide size.
                    var targetBounds = ComputeFittedRect(templateSize, bounds, slideSize);
                    pasted.RestoreRect(targetBounds);
                }

                presentation.Close();
            }
            catch (Exception e)
            {
                Mvx.IoCProvider.Resolve<ILogger>().LogError(e, "Apply Slide Exception");
                presentation?.Close();
                // The source file is deleted on failure, so a retry needs a new file.
                File.Delete(filePath);
                throw;
            }

            // Nothing above is awaited, so the work runs synchronously before the task completes.
            await Task.CompletedTask;
        }

        public async Task ApplyShapes(ShapesApplyConfig config)
        {
            var filePath = config.FilePath;
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("Cannot apply shapes by a missing file");
            }

            Microsoft.Office.Interop.PowerPoint.Presentation presentation = null;
            try
            {
                var app = addin.Application;
                var window = app.ActiveWindow;
                // Unlike ApplySlide, any non-null view slide is accepted; it is used late-bound
                // through reflection below.
                object slide = window?.View.Slide;
                if (window == null || slide == null)
                {
                    throw new Exception("Cannot get slide value. Please choose slide and try again.");
                }

                presentation = app.Presentations.Open(filePath, MsoTriState.msoFalse, MsoTriState.msoFalse,
                    MsoTriState.msoFalse);
                var shapes = presentation.Slides[1].Shapes.Range(Type.Missing);
                // The count is read before the source presentation is closed.
                var hasRange = shapes.Count != 0;
                shapes.Copy();
                presentation.Close();
                if (Marshal.IsComObject(presentation)) Marshal.ReleaseComObject(presentation);
                window.Activate();
                if (!hasRange)
                {
                    // An empty slide still clears nothing and pastes nothing; the method ends
                    // here.
                    return;
                }

                var pasted = slide.GetPropertyValue<Microsoft.Office.Interop.PowerPoint.Shapes>(nameof(Shapes)).Paste();
                var anchorPos = config.Position;
                if (pasted != null && anchorPos != null)
                {
                    var orderByX = pasted.OfType<Shape>().ToList();
                    // Minimum Left and Top are taken separately, possibly from different shapes,
                    // so shapes at (100,50) and (40,200) with anchor (10,10) move to (70,10) and
                    // (10,160), keeping their relative layout.
                    var minX = orderByX.OrderBy(s => s.Left).Select(s => s.Left).FirstOrDefault();
                    var minY = orderByX.OrderBy(s => s.Top).Select(s => s.Top).FirstOrDefault();
                    foreach (Shape shape in orderByX)
                    {
                        shape.Left = shape.Left - minX + (float)anchorPos.X;
                        shape.Top = shape.Top - minY + (float)anchorPos.Y;
                    }
                }
            }
            catch (Exception e)
            {
                // The same cleanup as ApplySlide: log, close if opened, delete the file and
                // rethrow.
                Mvx.IoCProvider.Resolve<ILogger>().LogError(e, "Apply Shapes Exception");
                presentation?.Close();
                File.Delete(filePath);
                throw;
            }

            await Task.CompletedTask;
        }
    }
}
