// Stand-in for jpegoptim (the add-in's Lib\ImageProcess\jpegoptim.exe), with the arguments the add-in
// passes: "--max=N file...". Each JPEG file is encoded again at quality N at most and replaced only
// when that makes it smaller; a file that is not a JPEG is skipped with an error, as jpegoptim does.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace JpegOptim
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var quality = 100L;
            var failed = false;
            foreach (var arg in args)
            {
                if (arg.StartsWith("--max=", StringComparison.Ordinal))
                {
                    quality = Math.Max(0, Math.Min(100, long.Parse(arg.Substring("--max=".Length))));
                }
                else if (!arg.StartsWith("-", StringComparison.Ordinal))
                {
                    failed |= !Optimize(arg, quality);
                }
            }
            return failed ? 1 : 0;
        }

        private static bool Optimize(string file, long quality)
        {
            byte[] encoded;
            try
            {
                using (var image = Image.FromStream(new MemoryStream(File.ReadAllBytes(file))))
                {
                    if (!image.RawFormat.Equals(ImageFormat.Jpeg))
                    {
                        Console.Error.WriteLine(file + " is not a JPEG file, skipping.");
                        return false;
                    }
                    var codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
                    // The file is always encoded again at quality N here, whatever its own
                    // quality. jpegoptim re-encodes with loss only a file whose estimated quality
                    // is above N, and optimizes the others without loss.
                    var parameters = new EncoderParameters(1) { Param = { [0] = new EncoderParameter(Encoder.Quality, quality) } };
                    using (var stream = new MemoryStream())
                    {
                        image.Save(stream, codec, parameters);
                        encoded = stream.ToArray();
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ArgumentException || e is UnauthorizedAccessException)
            {
                Console.Error.WriteLine(file + ": " + e.Message);
                return false;
            }
            var before = new FileInfo(file).Length;
            if (encoded.Length < before)
            {
                File.WriteAllBytes(file, encoded);
                Console.WriteLine(file + " " + before + " --> " + encoded.Length + " bytes, optimized.");
            }
            else
            {
                Console.WriteLine(file + " " + before + " bytes, skipped.");
            }
            return true;
        }
    }
}
