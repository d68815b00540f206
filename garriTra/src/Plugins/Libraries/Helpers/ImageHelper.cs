using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using Rect = System.Windows.Rect;
using Size = System.Windows.Size;

namespace garriTra.Plugins.Libraries.Helpers;

/// <summary>
/// 上传与替换用: 尺寸按比例放进矩形, 图片按质量重新压缩
/// </summary>
public static class ImageHelper
{
    public enum Stretch
    {
        /// <summary>
        /// 等比缩放, 在矩形中居中
        /// </summary>
        Uniform,

        /// <summary>
        /// 等比缩放到矩形内(同 Uniform)
        /// </summary>
        UniformToRect,
    }

    /// <summary>
    /// The size scaled uniformly to fit the bounds, centred in them (the add-in's
    /// <see cref="garriTra.Helpers.ImageHelper.StretchHelper"/> Uniform): 200x100 into
    /// (0,0,100,100) gives (0,25,100,50).
    /// </summary>
    public static Rect Fit(Size size, Rect bounds, Stretch stretch)
    {
        if (size.Width <= 0 || size.Height <= 0) return bounds;
        return garriTra.Helpers.ImageHelper.StretchHelper.GetStretchRect(size, bounds, garriTra.Helpers.ImageHelper.Stretch.Uniform);
    }

    public static Rect GetRect(Size size, Rect bounds, Stretch stretch) => Fit(size, bounds, stretch);

    /// <summary>
    /// Re-encodes the picture at the given quality, in its own format, over the target (null: over
    /// the source).
    /// </summary>
    public static void Compress(string sourceFile, string targetFile, long quality)
    {
        targetFile ??= sourceFile;
        byte[] encoded;
        using (var image = Image.FromFile(sourceFile))
        using (var stream = new MemoryStream())
        {
            var codec = ImageCodecInfo.GetImageEncoders().FirstOrDefault(c => c.FormatID == image.RawFormat.Guid)
                        ?? ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Png.Guid);
            using var parameters = new EncoderParameters(1);
            parameters.Param[0] = new EncoderParameter(Encoder.Quality, quality);
            image.Save(stream, codec, parameters);
            encoded = stream.ToArray();
        }

        File.WriteAllBytes(targetFile, encoded);
    }
}
