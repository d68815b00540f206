/*
 * Bundles one slide with the target file, export filter and pixel size that
 * ImageHelper.ExportIamges passes to the slide's Export call.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.JoinImages.ViewModels.JoinImages
{
    public class ExportSlide
    {
        public ExportSlide(Slide slide, string filePath,string filter, int width, int height)
        {
            FilePath = filePath;
            Slide = slide;
            Filter = filter;
            Width = width;
            Height = height;
        }
        /// <summary>
        /// Shorter form with the path first; it fixes the filter to "PNG".
        /// </summary>
        public ExportSlide(string filePath, Slide slide, int width, int height) : this(slide, filePath, "PNG", width, height)
        {
        }

        public string FilePath { get; }
        public Slide Slide { get; }
        public string Filter { get; }
        public int Width { get; }
        public int Height { get; }
    }
}
