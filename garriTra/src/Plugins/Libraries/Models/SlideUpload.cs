#nullable enable
using System.IO;
using garriTra.Plugins.Libraries.Helpers;
using garriTra.Plugins.Libraries.Shared;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.Libraries.Models;

/// <summary>
/// Builds an upload from one slide: its preview, and the slide saved as a presentation of its own.
/// </summary>
public record SlideUpload : Upload
{
    public SlideUpload(Slide slide) : base(slide.Name, null, null, null)
    {
        var tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pptx");

        HandleGalleryThumbnail((gallery, _) => slide.ExportToPresentation(tempPath, copy =>
            {
                var size = GalleryConfig.Width;
                copy.Export(gallery, GalleryConfig.Filter, size, (int)(size * copy.Master.Height / copy.Master.Width));
            }),
            1,
            null,
            file => System.IO.File.Copy(tempPath, file),
            ".pptx");
        System.IO.File.Delete(tempPath);
    }
}
