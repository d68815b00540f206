/*
 * Turns the slide in the active PowerPoint window into a GenerateSlide: it finds the title
 * placeholder plus one content source (a body placeholder, a lone text box or a lone group) and
 * turns their text into ordered GeneratePlaceholder entries. AddTextPlaceholders does the
 * paragraph-level split for the text sources. The three upload methods wrap the requested files,
 * or the selected shapes whose ids match, in an UploadResult without awaiting any real work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using garriTra.Plugins.Libraries.Shared;
using Microsoft.Extensions.Logging;
using garriTra.Plugins.Libraries.Models;
using MvvmCross;
using UploadResult = garriTra.Plugins.Libraries.Shared.UploadResult;

namespace garriTra.Plugins.Libraries {
    public partial class Native : INative {
        public async Task<GenerateSlide> GetGenerateSlide() {
            try {
                var window = addin.Application.ActiveWindow;
                var slide = window?.View.Slide as Slide;
                if (window == null || slide == null)
                    throw new Exception("Unable to get active slide.");
                // Range(Type.Missing) yields every shape on the slide, so all later filters work
                // on one snapshot.
                var shapes = slide.Shapes.Range(System.Type.Missing).OfType<Shape>().ToList();
                var placeholderShapes = shapes.Where((x) => x.Type == MsoShapeType.msoPlaceholder).ToList();
                var textShapes = shapes.Where((x) => x.Type != MsoShapeType.msoPlaceholder && x.HasTextFrame == MsoTriState.msoTrue).ToList();
                var textShape = textShapes.FirstOrDefault();
                var titleShape = placeholderShapes.FirstOrDefault((x) => x.PlaceholderFormat.Type == PpPlaceholderType.ppPlaceholderTitle || x.PlaceholderFormat.Type == PpPlaceholderType.ppPlaceholderCenterTitle);
                var bodyShape = placeholderShapes.FirstOrDefault((x) => x.PlaceholderFormat.Type == PpPlaceholderType.ppPlaceholderBody || x.PlaceholderFormat.Type == PpPlaceholderType.ppPlaceholderObject);
                var ungroupedShapes = shapes.Where((x) => x.Type != MsoShapeType.msoPlaceholder).ToList();
                var groupShape = ungroupedShapes.FirstOrDefault((x) => x.Type == MsoShapeType.msoGroup);
                // A three-way XOR is true when an odd number of its operands are true, so one or
                // three missing sources throw. Zero or two missing pass, and the count checks then
                // require the group to be the only non-placeholder shape and the text box the only
                // text shape.
                if (titleShape == null || (bodyShape == null ^ groupShape == null ^ textShape == null) || (groupShape != null && ungroupedShapes.Count != 1) || (textShape != null && textShapes.Count != 1))
                    throw new InvalidCastException("Unable to find this layout.");
                var placeholders = new List<GeneratePlaceholder>();
                // The title is always entry 0 of the list, so later content follows it in slide
                // order.
                placeholders.Add(new GeneratePlaceholder(GeneratePlaceholderType.Title, 0, titleShape.TextFrame.TextRange.Text));
                if (bodyShape != null)
                    AddTextPlaceholders(placeholders, bodyShape);
                if (textShape != null)
                    AddTextPlaceholders(placeholders, textShape);

                if (groupShape != null) {
                    // ParsePlaceholder may return null for a group item, and those items are
                    // dropped.
                    var newShapes = groupShape.GroupItems.OfType<Shape>().ToList().Select(ParsePlaceholder).Where((x) => x != null).OfType<GeneratePlaceholder>().ToList();
                    foreach (var shape in newShapes) {
                        // Titles found inside the group become Subtitle index 0 and subtitles
                        // become Subtitle index 1, so several group titles all share index 0.
                        switch (shape.Type) {
                            case GeneratePlaceholderType.Title:
                                placeholders.Add(new GeneratePlaceholder(GeneratePlaceholderType.Subtitle, 0, shape.Data));
                                break;
                            case GeneratePlaceholderType.Subtitle:
                                placeholders.Add(new GeneratePlaceholder(GeneratePlaceholderType.Subtitle, 1, shape.Data));
                                break;
                            default:
                                placeholders.Add(shape);
                                break;
                        }
                    }
                }

                var generateSlide = new GenerateSlide(slide.SlideIndex, new GenerateLayout(GenerateLayoutType.TitleOnly, null), null, placeholders) { Name = slide.Name, Id = slide.SlideID };
                // Nothing here is asynchronous; this await only satisfies the async signature.
                await Task.CompletedTask;
                return generateSlide;
            }
            catch (Exception ex) {
                // The error is logged through the IoC container's ILogger and then rethrown
                // unchanged to the caller.
                Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, "Failed to generate slide.");
                throw;
            }
        }

        private static void AddTextPlaceholders(List<GeneratePlaceholder> placeholders, Shape shape) {
            // Paragraphs(-1, -1) returns every paragraph; blank ones are dropped before indexing,
            // so they never split a run.
            var contentTextRanges = shape.TextFrame.TextRange.Paragraphs(-1, -1).OfType<TextRange>().Select((x) => (Level: x.IndentLevel, Text: x.Text)).Where((x) => !string.IsNullOrWhiteSpace(x.Text)).ToList();
            // Bullets and text blocks share one counter that restarts at zero for each shape.
            var index = 0;
            for (var i = 0; i < contentTextRanges.Count; i++) {
                var (level, text) = contentTextRanges[i];
                if (level == 1) {
                    placeholders.Add(new GeneratePlaceholder(GeneratePlaceholderType.Bullet, index, text.Trim()));
                    index++;
                }
                else {
                    // Collects this paragraph and every following non-level-1 paragraph up to the
                    // next level-1 one. For levels [1,2,2,1] this gives Bullet 0, one Text 1
                    // joining both level-2 lines, then Bullet 2.
                    var lines = contentTextRanges.Skip(i).TakeWhile((x) => x.Level != 1).Select((x) => x.Text.Trim()).ToList();
                    var joined = string.Join(Environment.NewLine, lines);
                    placeholders.Add(new GeneratePlaceholder(GeneratePlaceholderType.Text, index, joined));
                    index++;
                    // Skips the paragraphs just merged; the loop's own increment covers the last
                    // one.
                    i += lines.Count - 1;
                }
            }
        }
        
        public async Task<UploadResult> UploadPresentation(PresentationUploadConfig config) {
            return await Task.FromResult(new UploadResult(config.Files.Select(x => new PresentationUpload(x)).ToList()));
        }
        
        public async Task<UploadResult> UploadPictures(PictureUploadConfig config) {
            return await Task.FromResult(new UploadResult(config.Files.Select(x => new PictureUpload(x)).ToList()));
        }
        
        public async Task<UploadResult> UploadShapes(ShapeUploadConfig config) {
            var window = addin.Application.ActiveWindow;
            // If there is no active window or no selected slide range, uploaded stays null and is
            // passed to UploadResult as null.
            var uploaded = window?.Selection.SlideRange?.Shapes.OfType<Shape>().Where(x => config.ShapeIds.Contains(x.Id)).Select(x => new ShapeUpload(x)).ToList();
            return await Task.FromResult(new UploadResult(uploaded));
        }
    }
}
