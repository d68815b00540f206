/*
 * Provides PowerPoint-facing operations: refreshing the ribbon, turning shape or slide IDs into
 * upload results, and applying a picture file to the current selection. The work is synchronous
 * interop calls whose results are wrapped in completed tasks.
 */
using garriTra.Models.Plugin;
using garriTra.Plugins.Libraries.Models;
using garriTra.Plugins.Libraries.Shared;
using Microsoft.Extensions.Logging;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;

namespace garriTra.Plugins.Libraries
{
    public partial class Native : INative
    {
        public async Task Appbar()
        {
            // Single throws unless exactly one Plugin is registered.
            await addin.Plugins.OfType<Plugin>().Single().RefreshRibbonControls();
        }

        public async Task<UploadResult> Shape(ShapeUploadConfig config)
        {
            // With no active slide, range stays null and the upload wraps null.
            ShapeRange range = null;
            var slide = addin.Application.ActiveWindow?.View.Slide;
            if (slide != null)
            {
                var shapes = (Shapes)((dynamic)slide).Shapes;
                // Shapes.Range takes 1-based positions, so zero-based indexes shift by one;
                // matching the first and third shapes gives [1, 3].
                var indexes = shapes.OfType<Shape>()
                    .Select((shape, index) => (id: shape.Id, index))
                    .Where(_ => config.ShapeIds.Contains(_.id))
                    .Select(_ => _.index + 1).ToArray();

                range = shapes.Range(indexes);
            }

            return await Task.FromResult(new UploadResult(new List<Upload> { new ShapesUpload(range) }));
        }

        public async Task<UploadResult> Slides(SlideUploadConfig config)
        {
            // Without an active presentation, slides is null and is passed on as such.
            var slides = addin.Application.ActivePresentation?.Slides.OfType<Slide>()
                .Where(_ => config.SlideIds.Contains(_.SlideID))
                .Select(_ => new SlideUpload(_)).ToList();
            return await Task.FromResult(new UploadResult(slides));
        }

        public async Task Apply(PictureApplyConfig config)
        {
            var filename = config.FilePath;
            // Fails early, before PowerPoint is touched.
            if (!File.Exists(filename)) throw new FileNotFoundException("File does not exist");

            try
            {
                var powerpoint = addin.Application;
                // Makes sure a slide view is active before the selection is used.
                powerpoint.EnsureSlideView();
                powerpoint.ActiveWindow.Selection.ApplyPicture(filename);
            }
            catch (Exception)
            {
                // Logs, notifies the user, then rethrows so callers still see the failure.
                Mvx.IoCProvider.Resolve<ILogger>().LogInformation("§NotSupportFormat");
                Notifications.ShowNotSupported(filename);
                throw;
            }

            await Task.CompletedTask;
        }
    }
}
