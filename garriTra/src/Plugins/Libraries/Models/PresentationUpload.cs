/*
 * Opens a presentation file through the add-in's PowerPoint application and exports each slide as
 * a gallery image whose height matches the slide's aspect ratio. It then supplies a copy of the
 * original file as the upload's content. The title is the file name without its extension. The
 * presentation is closed in the finally block even if the export throws.
 */
using System;
using System.Linq;
using System.Windows;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Models.Plugin;
using garriTra.Plugins.Libraries.Shared;
using MvvmCross;
using Ppt = Microsoft.Office.Core;
using TPath = System.IO.Path;
using TFile = System.IO.File;
using TDirectory = System.IO.Directory;
using System.IO;
using garriTra.Helpers.SlideHelper;
using garriTra.Plugins.Libraries.Helpers;

namespace garriTra.Plugins.Libraries.Models
{
    public record PresentationUpload : Upload
    {

        public PresentationUpload(string filePath) : base(TPath.GetFileNameWithoutExtension(filePath), null, null, null)
        {
            Presentation presen = null;
            try
            {
                // The three msoFalse flags are passed in order as ReadOnly, Untitled and
                // WithWindow, so the file opens without a window.
                presen = Mvx.IoCProvider.Resolve<IAddin>()
                   .Application
                   .Presentations.Open(
                     filePath,
                     Ppt.MsoTriState.msoFalse,
                     Ppt.MsoTriState.msoFalse,
                     Ppt.MsoTriState.msoFalse
                   );
                var slideSize = presen.GetSlideSize();
                // The image height follows from this ratio: a 16:9 slide with a
                // GalleryConfig.Width of 1600 gives 1600 / (16/9) = 900 pixels.
                var slideRatio = slideSize.Width / slideSize.Height;
                var slides = presen.Slides.OfType<Slide>().ToList();

                HandleGalleryThumbnail(
                  (gallery, index) =>
                  {
                    slides[index].Export(
                      gallery, GalleryConfig.Filter,
                      GalleryConfig.Width,
                      (int)(GalleryConfig.Width / slideRatio)
                    );
                    ImageHelper.Compress(gallery, null, 100);
                  },
                  slides.Count,
                  null,
                  Thumbnail => TFile.Copy(filePath, Thumbnail),
                  TPath.GetExtension(filePath)
                );
            }
            finally
            {
                // presen stays null if Open throws, so Close is called only on a presentation that
                // was actually opened.
                if (presen!=null)
                {
                    presen.Close();
                }
            }
        }
    }

}
