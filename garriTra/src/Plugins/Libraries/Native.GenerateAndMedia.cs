/*
 * Inserts content into the active PowerPoint slide through the add-in's Application object.
 * Generate opens a layout file, copies its first slide's shapes, pastes them onto a new slide
 * after the current one, resizes them and fills text from the config's placeholders. ApplyPicture
 * and ApplyMedia each add a file as a shape on the current slide and bring it to the front. Every
 * method deletes its source file when an exception occurs, and ApplyPicture also deletes it one
 * second after a successful insert.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Interop;
using garriTra.Models.Plugin;
using garriTra.Plugins.Libraries.Models;
using Microsoft.Extensions.Logging;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.VisualBasic.Devices;
using MvvmCross;
using Newtonsoft.Json;
using Vanara.Extensions.Reflection;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Clipboard = System.Windows.Clipboard;
using Size = System.Windows.Size;
using System.Xml.Linq;
using System.Linq.Expressions;
using Vanara.PInvoke;
using MoreLinq;
using garriTra.Helpers.ShapesHelper;
// ReSharper disable NotAccessedVariable
#pragma warning disable 4014

namespace garriTra.Plugins.Libraries
{
    public partial class Native : INative
    {
        public async Task Generate(GenerateSlide config)
        {
            var layout = config.Layout?.File;
            if (layout == null || !File.Exists(layout)) throw new FileNotFoundException();

            Presentation pptx = null;
            Slide slide = null;
            try
            {
                var app = addin.Application;
                var window = app.ActiveWindow;
                var view = window?.View.Slide;
                // Throws when there is no active window or its view is not showing a slide, since
                // the new slide is positioned relative to the active one.
                if (window is null || !(view is Slide activeSlide)) throw new Exception();

                var presentation = window.Presentation;
                // The layout file is opened with no window of its own, only to read its first
                // slide.
                pptx = app.Presentations.Open(layout, MsoTriState.msoFalse, MsoTriState.msoFalse,
                    MsoTriState.msoFalse);

                var templateSlide = pptx.Slides[1];
                var pptxSize = new Size(pptx.PageSetup.SlideWidth, pptx.PageSetup.SlideHeight);
                var shapes = templateSlide.Shapes.Range(Type.Missing);
                // The bounding box of all template shapes and the template's slide size are both
                // passed to ComputeFittedRect, together with this presentation's slide size.
                var layoutSize = new Rect(shapes.Left, shapes.Top, shapes.Width, shapes.Height);

                // The shapes are copied to the clipboard before the layout presentation is closed,
                // so the paste below does not need it to stay open.
                shapes.Copy();
                pptx.Close();
                if (Marshal.IsComObject(pptx)) Marshal.ReleaseComObject(pptx);
                window.Activate();
                // Marks an undo boundary before the slide is added, so the added slide and the
                // edits that follow start a new undo entry.
                app.StartNewUndoEntry();

                // The Title Only layout gives the new slide a title placeholder, which the title
                // step below looks for.
                slide = presentation.Slides.Add(activeSlide.SlideIndex + 1, PpSlideLayout.ppLayoutTitleOnly);
                var pasted = slide.Shapes.Paste();
                // A null paste returns without error and leaves the empty slide in place.
                if (pasted == null) return;

                if (!string.IsNullOrEmpty(config.Name))
                    slide.Name = config.Name;

                var slideSize = new Size(presentation.PageSetup.SlideWidth, presentation.PageSetup.SlideHeight);
                var sizeCorrect = ComputeFittedRect(pptxSize, layoutSize, slideSize);
                pasted.RestoreRect(sizeCorrect);
                pasted.ZOrder(MsoZOrderCmd.msoSendToBack);

                var placeholders = config.Placeholders;
                // The first pasted shape is treated as a group, and its items are the text targets
                // matched in the loop.
                var placeholderShapes = pasted[1].GroupItems.OfType<Microsoft.Office.Interop.PowerPoint.Shape>().ToList();
                // The Title entry fills the slide's own title placeholder. The next Title or Body
                // entry is then re-added as Title index 0, so the group's title shape receives it.
                // For example, [Title "A", Body "B"] gives a slide title of "A" and a list of
                // [Title 0 "B"].
                var generatePlaceholder = placeholders?.FirstOrDefault(x => x.Type == GeneratePlaceholderType.Title);
                if (generatePlaceholder != null)
                {
                    var title = generatePlaceholder.Data ?? "";
                    var placeholderShape =
                        slide.Shapes.Placeholders.OfType<Microsoft.Office.Interop.PowerPoint.Shape>().FirstOrDefault(x => x.PlaceholderFormat.Type == PpPlaceholderType.ppPlaceholderTitle);
                    if (placeholderShape != null) placeholderShape.TextFrame.TextRange.Text = title;

                    // This edits config.Placeholders in place, so the caller's list changes.
                    placeholders.Remove(generatePlaceholder);
                    var textGenerate = placeholders?.FirstOrDefault(x => x.Type is GeneratePlaceholderType.Title or GeneratePlaceholderType.Body);
                    if (textGenerate != null)
                    {
                        placeholders.Add(new GeneratePlaceholder(GeneratePlaceholderType.Title, 0,
                            textGenerate.Data ?? ""));
                        placeholders.Remove(textGenerate);
                    }
                }

                foreach (var shapeItem in placeholderShapes)
                {
                    var placeholder = ParsePlaceholder(shapeItem);
                    if (placeholder == null) continue;

                    // A group item is filled only when an entry matches both its Index and its
                    // Type.
                    var placeholderData =
                        placeholders?.FirstOrDefault(x => x.Index == placeholder.Index && x.Type == placeholder.Type);
                    if (placeholderData == null) continue;

                    shapeItem.TextFrame.TextRange.Text = placeholderData.Data;
                }
            }
            catch (Exception e)
            {
                // Removes the partly built slide so that a failure leaves no stray slide behind.
                if (slide != null) slide.Delete();

                Mvx.IoCProvider.Resolve<ILogger>().LogError(e, e.Message);
                if (pptx != null) pptx.Close();
                // The layout file is deleted on failure, even if it was never opened.
                File.Delete(layout);
                throw;
            }

            await Task.CompletedTask;
        }

        public async Task ApplyPicture(PictureApplyConfig config)
        {
            var file = config.FilePath;
            if (file == null || !File.Exists(file)) throw new FileNotFoundException();

            try
            {
                var slide = (Slide) addin.Application.ActiveWindow.View.Slide;
                var shapes = slide.Shapes;
                // The picture is embedded rather than linked and is placed at the slide's top-left
                // corner.
                shapes?.AddPicture(file, MsoTriState.msoFalse, MsoTriState.msoTrue, 0, 0).ZOrder(MsoZOrderCmd.msoBringToFront);
            }
            catch (Exception e)
            {
                Mvx.IoCProvider.Resolve<ILogger>().LogError(e, e.Message);
                File.Delete(file);
                throw;
            }

            // The file is deleted only after a one-second pause following the insert.
            await Task.Delay(1000);
            File.Delete(file);
        }

        public async Task ApplyMedia(MediaApplyConfig config)
        {
            var file = config.FilePath;
            // File.Exists returns false for a null path, so a missing path also throws here.
            if (!File.Exists(file)) throw new FileNotFoundException();

            try
            {
                var app = addin.Application;
                var slide = app.ActiveWindow.View.Slide;
                if (slide == null) throw new Exception();

                app.StartNewUndoEntry();
                var shapes = ((Slide)slide).Shapes;
                shapes?.AddMediaObject2(file)?.ZOrder(MsoZOrderCmd.msoBringToFront);
            }
            catch (Exception e)
            {
                Mvx.IoCProvider.Resolve<ILogger>().LogError(e, e.Message);
                File.Delete(file);
                throw;
            }

            // On success the media file is kept, unlike in ApplyPicture.
            await Task.CompletedTask;
        }
    }
}
