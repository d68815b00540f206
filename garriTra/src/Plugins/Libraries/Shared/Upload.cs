/*
 * Builds an upload whose gallery images, thumbnail and file become data URIs.
 * HandleGalleryThumbnail makes a temporary folder, has caller callbacks write each export into it,
 * reads each one back with FileHelper.ReadFileAsDataUri, then deletes the folder. The gallery is
 * built first, so the thumbnail can reuse its first image.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Models;
using Microsoft.Office.Interop.PowerPoint;
using MoreLinq;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace garriTra.Plugins.Libraries.Shared
{
    public record Upload(string Title, string Thumbnail, List<string> Gallery, string File)
    {
        public static readonly ImageConfig ThumbnailConfig = new(".jpg", "jpeg", 720, ImageFormat.Jpeg, PpShapeFormat.ppShapeFormatPNG);
        public static readonly ImageConfig GalleryConfig = new(".png", "png", 960, ImageFormat.Png, PpShapeFormat.ppShapeFormatJPG);

        public string Title { get; internal set; } = Title;

        public string Thumbnail { get; internal set; } = Thumbnail;

        public List<string> Gallery { get; internal set; } = Gallery;

        public string File { get; internal set; } = File;

        /// <summary>
        /// Each callback receives the path it must write to, and handleGallery also gets a
        /// zero-based index. A null callback skips that export, but the file path is read either
        /// way.
        /// </summary>
        internal void HandleGalleryThumbnail(Action<string, int> handleGallery, int maxIndex, Action<string> handleThumbnail, Action<string> handleFile, string ext)
        {
            string EXPORT_PATH = Path.Combine(Path.GetTempPath(), nameof(garriTra), nameof(Upload));
            Directory.CreateDirectory(EXPORT_PATH);

            if (handleGallery != null)
            {
                // Callbacks run for indexes 0 to maxIndex - 1, so maxIndex 3 gives 0.png, 1.png
                // and 2.png. ToList makes every export finish before any file is read.
                var selectedSlides = Enumerable.Range(0, maxIndex)
                    .Select(index =>
                    {
                        string exportGalleryFile = Path.Combine(EXPORT_PATH, $"{index}{GalleryConfig.Extension}");
                        handleGallery(exportGalleryFile, index);
                        return exportGalleryFile;
                    }).ToList();

                Gallery = selectedSlides.Select(FileHelper.ReadFileAsDataUri).ToList();
            }

            string exportThumbnailFile = Path.Combine(EXPORT_PATH, "thumbnail" + ThumbnailConfig.Extension);

            if (handleThumbnail == null)
            {
                // Stays null when no gallery was built, and First throws if the gallery list is
                // empty.
                Thumbnail = Gallery?.First();
            }
            else
            {
                handleThumbnail(exportThumbnailFile);
                Thumbnail = FileHelper.ReadFileAsDataUri(exportThumbnailFile);
            }

            // TrimStart removes leading dots, so ".pptx" and "pptx" both give file.pptx.
            string exportFile = Path.Combine(EXPORT_PATH, "file." + ext.TrimStart('.'));

            if (handleFile != null)
            {
                handleFile(exportFile);
            }

            File = FileHelper.ReadFileAsDataUri(exportFile);

            // 删除临时目录
            Directory.Delete(EXPORT_PATH, true);
        }

        public record ImageConfig(string Extension, string Filter, int Width, ImageFormat ImageFormat, PpShapeFormat ShapeFormat);
    }
}
