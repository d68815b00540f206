/*
 * Builds one upload from a presentation file. The file is opened with no window, and each slide is
 * rendered as a JPG preview 960 pixels wide whose height keeps the slide's aspect ratio. The
 * unchanged file is copied as the stored payload, under its own extension. Subclasses only choose
 * the content kind. The opened presentation is closed in a finally block, so it is released even
 * when opening, measuring or setting up the upload throws.
 */
#region

using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ImageHelper;
using garriTra.Helpers.SlideHelper;
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Helpers;
using garriTra.Plugins.Libraries.Models;
using garriTra.Plugins.Libraries.Models.Content;
using garriTra.Plugins.Libraries.Properties;
using MvvmCross.Logging;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using System.IO;

#endregion

namespace garriTra.Plugins.Libraries.ViewModels.Upload.Uploaders
{
    public abstract class CommonPresentationUploaderViewModel : CommonFileUploaderViewModel
    {
        protected override Task<UploadModel> GenerateUpload(string file)
        {
            Presentation premium = null;

            try
            {
                // The final false opens the presentation without a window; the earlier flags keep
                // it writable and not untitled.
                premium = Application.Presentations.Open(file, MsoTriState.msoFalse, MsoTriState.msoFalse,
                    MsoTriState.msoFalse);

                var size = SlideSizeHelper.GetSlideSize(premium);
                // Width over height: a 720 by 540 slide gives 1.333, so previews are 960 by 720; a
                // 960 by 540 slide gives 960 by 540.
                var ratio = size.Width / size.Height;
                var slides = premium.Slides.OfType<Slide>().ToList();

                // The first callback is called per slide index up to slides.Count; the second
                // writes the payload by copying the source file.
                return UploadHelper.GetUpload(Kind, TempFolder, (galleryPath, index) =>
                {
                    slides[index].Export(galleryPath, "JPG", 960, (int)(960 / ratio));
                    galleryPath.CompressImage();
                }, slides.Count, filePath => File.Copy(file, filePath), Path.GetExtension(file));
            }
            finally
            {
                premium?.TryClose();
            }
        }
    }
}
