using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;

namespace garriTra.Plugins.Libraries.Helpers;

/// <summary>
/// 上传用的图片: 按宽度等比缩放并以 JPEG 保存
/// </summary>
public static class UploadImageHelper
{
    public static void SaveJpg(this Bitmap bitmap, string filePath, long quality)
    {
        // First throws InvalidOperationException if no JPEG encoder is installed.
        var encoder = ImageCodecInfo.GetImageEncoders().First(codec => codec.FormatID == ImageFormat.Jpeg.Guid);
        using var parameters = new EncoderParameters(1);
        // Quality must be a long; the JPEG encoder reads it on a 0 to 100 scale.
        parameters.Param[0] = new EncoderParameter(Encoder.Quality, quality);
        bitmap.Save(filePath, encoder, parameters);
    }

    /// <summary>
    /// Scales the picture to the given width, keeping its aspect ratio, and saves it as JPEG.
    /// </summary>
    public static void MatchWidth(this string sourceFile, string targetFile, int width, long quality)
    {
        // Image.FromFile keeps the source file open until this is disposed.
        using var source = Image.FromFile(sourceFile);
        // Keeps the aspect ratio: a 1920×1080 source at width 960 gives 540.
        var height = (int)System.Math.Round((double)source.Height * width / source.Width);
        // Max(1, …) keeps a very wide picture from getting height 0, which Bitmap rejects.
        using var bitmap = new Bitmap(width, System.Math.Max(1, height));
        using (var g = Graphics.FromImage(bitmap))
        {
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.DrawImage(source, 0, 0, bitmap.Width, bitmap.Height);
        }
        bitmap.SaveJpg(targetFile, quality);
    }
}
