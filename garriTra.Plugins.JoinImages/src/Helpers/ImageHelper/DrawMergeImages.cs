/*
 * Renders the merged picture. It allocates one bitmap of the recounted size from the settings and
 * fills it with the background colour. It then paints, in order, an optional header strip from the
 * first source path, an optional footer strip from the last path, an optional watermark band, and
 * a grid of content images, and finally writes the bitmap as a JPEG. The header and the content
 * grid share a drawing cursor (_currentX, _currentY) and the _drawIndex offset, so DrawHeader must
 * run before DrawContentImages. The footer and watermark are placed from the bottom edge and never
 * move the cursor, which is set only in the constructor.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Plugins.JoinImages.Model;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;

namespace garriTra.Plugins.JoinImages.Helpers.ImageHelper
{
    public class DrawMergeImages
    {
        /// <summary>
        /// Both cursors start inside the outer plus inner margin, matching the 2 * (OuterMargin +
        /// InnerMargin) that is added to RecountAllWidth.
        /// </summary>
        public DrawMergeImages(JoinImageSettings joinImageSettings)
        {
            JoinImageSettings = joinImageSettings;
            _count = joinImageSettings.SourceImageFilePaths.Count;
            _allMargin = joinImageSettings.OuterMargin + joinImageSettings.InnerMargin;
            _currentX = _allMargin;
            _currentY = _allMargin;
        }

        public JoinImageSettings JoinImageSettings { get; }
        private readonly int _allMargin;
        private readonly int _count;
        private int _currentX;
        private int _currentY;
        /// <summary>
        /// Becomes 1 when a header is drawn, so the content grid skips path 0, which the header
        /// already used.
        /// </summary>
        private int _drawIndex;

        /// <summary>
        /// Copies the decoded image into a new Bitmap so the file stream can be closed at once,
        /// because an image made by Image.FromStream needs its stream to stay open while it is
        /// used; the caller disposes the returned bitmap.
        /// </summary>
        private Bitmap GetImage(string path)
        {
            Bitmap sourceImage;
            using (var fs = File.OpenRead(path))
            using (var loaded = System.Drawing.Image.FromStream(fs))
            {
                sourceImage =
                    new Bitmap(loaded);
            }

            return sourceImage;
        }

        /// <summary>
        /// setProgress receives row fractions from 0 to 1, and isCancelled is polled between cells;
        /// either may be null.
        /// </summary>
        public async Task Draw(Action<double> setProgress, Func<bool> isCancelled)
        {
            using (var tableChartImage = new Bitmap(JoinImageSettings.RecountAllWidth, JoinImageSettings.RecountAllHeight))
            {
                using (var graph = Graphics.FromImage(tableChartImage))
                {
                    graph.DrawImage(tableChartImage, JoinImageSettings.RecountAllWidth,JoinImageSettings.RecountAllHeight);
                    // Clear paints the whole canvas, so the margins, the gaps and any empty cells
                    // keep the background colour.
                    graph.Clear(JoinImageSettings.BackgroundColor);
                    DrawHeader(graph);
                    DrawFooter(graph);
                    DrawWatermark(graph);    //水印
                    // When cancelled, DrawContentImages returns early, but Draw still goes on to
                    // save, so a partly filled image is written.
                    await DrawContentImages(graph,setProgress,isCancelled);
                }
                // Saving happens only after the Graphics is disposed, so all drawing has finished
                // first.
                EncoderJpegImage(tableChartImage, JoinImageSettings.DestinationFilePath, 100);
            }
        }

        private void DrawWatermark(Graphics graph)
        {
            if (!JoinImageSettings.IncludeWatermark)
                return;
            var startX = _allMargin;
            // The band sits just above the bottom margin: for a canvas 486 pixels high, a 2-pixel
            // combined margin and a 40-pixel watermark, it starts at y = 486 - 2 - 40 = 444.
            var startY = JoinImageSettings.RecountAllHeight - _allMargin - JoinImageSettings.WatermarkHeight;
            graph.FillRectangle(new SolidBrush(JoinImageSettings.WatermarkBackground), new Rectangle(startX, startY, JoinImageSettings.RecountFullWidth,JoinImageSettings.WatermarkHeight));
            var strFormat = new StringFormat();
            strFormat.LineAlignment = StringAlignment.Center;
            strFormat.Alignment = StringAlignment.Center;
            var font = new Font("微软雅黑", 16, FontStyle.Regular);
            var fontBrush = new SolidBrush(JoinImageSettings.WatermarkFontColor);
            // The text is centred on the band's midpoint, because both alignments are Center.
            graph.DrawString(JoinImageSettings.WaterContent,font,fontBrush, startX + JoinImageSettings.RecountFullWidth / 2,startY+ JoinImageSettings.WatermarkHeight / 2,strFormat);

        }

        private void DrawHeader(Graphics graph)
        {
            if (!JoinImageSettings.IncludeHeader)
                return;
            // Content indexing then starts after the header's path.
            _drawIndex++;
            using (var sourceImage = GetImage(JoinImageSettings.SourceImageFilePaths[0]))
            {
                graph.DrawImage(sourceImage, _currentX, _currentY,
                    JoinImageSettings.RecountFullWidth, JoinImageSettings.HeadHeight);
                // Moves the cursor below the header plus one gap of 2 * InnerMargin, the same gap
                // used between grid rows.
                _currentY += JoinImageSettings.InnerMargin * 2 + JoinImageSettings.HeadHeight;
            }
        }

        private void DrawFooter(Graphics graph)
        {
            if (!JoinImageSettings.IncludeFooter)
                return;
            using (var sourceImage = GetImage(JoinImageSettings.SourceImageFilePaths[_count-1]))
            {
                // Measured up from the bottom: the footer ends above the watermark band (0 high
                // when there is no watermark), with one 2 * InnerMargin gap between them.
                var startY = JoinImageSettings.RecountAllHeight - _allMargin -JoinImageSettings.FootHeight -JoinImageSettings.WatermarkHeight
                    - 2* JoinImageSettings.InnerMargin;
                graph.DrawImage(sourceImage, _currentX,  startY,
                    JoinImageSettings.RecountFullWidth, JoinImageSettings.FootHeight);
            }
        }

        private async Task DrawContentImages(Graphics graph, Action<double> setProgress, Func<bool> isCancelled)
        {
            Brush whitePen = Brushes.White;
            // When a footer is drawn, the last path is reserved for it, so that path never appears
            // in the grid.
            var contentImagesCount = _count - (JoinImageSettings.IncludeFooter ? 1 : 0);
            for (int i = 0; i <= JoinImageSettings.VerticalCount - 1; i++)
            {
                if (isCancelled?.Invoke() ?? false)
                {
                    return;
                }
                _currentX = _allMargin;
                for (int j = 0; j <= JoinImageSettings.HorizontalCount - 1; j++)
                {
                    if (isCancelled?.Invoke() ?? false)
                    {
                        return;
                    }
                    // Row-major index, offset by the header. With a header, a footer, 8 paths and
                    // 3 columns, the rows hold paths 1–3 and 4–6; the next cell gets index 7,
                    // which is not below contentImagesCount (7), so it gets no image.
                    var index = i * JoinImageSettings.HorizontalCount + j + _drawIndex;
                    if (index < contentImagesCount)
                    {
                        using (var sourceImage = GetImage(JoinImageSettings.SourceImageFilePaths[index]))
                        {
                            // Copies the top-left InnerWidth × InnerHeight pixels of the source at
                            // 1:1, so a larger source is cropped rather than scaled.
                            graph.DrawImage(sourceImage,
                                new Rectangle(_currentX, _currentY, JoinImageSettings.InnerWidth, JoinImageSettings.InnerHeight), 0,
                                0, JoinImageSettings.InnerWidth, JoinImageSettings.InnerHeight, GraphicsUnit.Pixel);
                        }
                    }
                    else if (JoinImageSettings.FillWithBlank)
                    {
                        // Cells without a source image turn white only when FillWithBlank is set;
                        // otherwise the background colour shows through.
                        graph.FillRectangle(whitePen,
                            new Rectangle(_currentX, _currentY, JoinImageSettings.InnerWidth, JoinImageSettings.InnerHeight));
                    }

                    // Steps one cell width plus both inner margins to the next column.
                    _currentX += 2 * JoinImageSettings.InnerMargin + JoinImageSettings.InnerWidth;
                }

                _currentY += 2 * JoinImageSettings.InnerMargin  + JoinImageSettings.InnerHeight;
                // The short delay yields back to the caller's context between rows, so progress
                // and cancellation can be observed.
                await Task.Delay(1);
                // Progress counts finished rows: with VerticalCount 4 it reports 0.25, 0.5, 0.75
                // and 1.
                setProgress?.Invoke((i + 1.0) / JoinImageSettings.VerticalCount);
            }
        }

        /// <summary>
        /// Writes the bitmap as a JPEG at the given quality (Draw passes 100), replacing any file
        /// already at that path.
        /// </summary>
        public static void EncoderJpegImage(Bitmap image, string fileName, int quality)
        {
            var encoderInfo = GetEncoderInfo(ImageFormat.Jpeg);
            var encoder = Encoder.Quality;
            var encoderParameters = new EncoderParameters(1);
            // The cast selects the long overload, which is the value type the Quality parameter
            // takes.
            var encoderParameter = new EncoderParameter(encoder, (long)quality);
            encoderParameters.Param[0] = encoderParameter;
            // An existing file is deleted first because File.OpenWrite does not truncate, so a
            // shorter new JPEG would otherwise keep trailing bytes of the old file.
            if (File.Exists(fileName))
            {
                FileHelper.DeleteFile(fileName);
            }
            using (var s = File.OpenWrite(fileName))
            {
                image.Save(s, encoderInfo, encoderParameters);
            }
        }

        /// <summary>
        /// Finds the codec whose FormatID equals the format's GUID; SingleOrDefault returns null
        /// when none matches.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(ImageFormat format)
        {
            return
                ImageCodecInfo.GetImageDecoders()
                    .SingleOrDefault(c => c.FormatID == format.Guid);
        }
    }
}
