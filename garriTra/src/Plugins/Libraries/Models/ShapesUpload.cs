using System.IO;
using TFile = System.IO.File;
using TDirectory = System.IO.Directory;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Plugins.Libraries.Shared;
using garriTra.Helpers;
using garriTra.Plugins.Libraries.Helpers;

namespace garriTra.Plugins.Libraries.Models
{
    /// <summary>
    /// Builds an upload from several shapes: one preview of them on a slide of their own, and that
    /// slide saved as a presentation.
    /// </summary>
    public record ShapesUpload : Upload
    {
        public ShapesUpload(ShapeRange range) : base(null, null, null, null)
        {
            var tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pptx");

            HandleGalleryThumbnail((gallery, _) => range.ExportToPresentation(tempPath, (slide, shapes) =>
                {
                    Title = shapes[1].Name;
                    var size = GalleryConfig.Width;
                    slide.Export(gallery, GalleryConfig.Filter, size, (int)(size * slide.Master.Height / slide.Master.Width));
                }),
                1,
                null,
                file => TFile.Copy(tempPath, file),
                ".pptx");
            TFile.Delete(tempPath);
        }
    }

}
