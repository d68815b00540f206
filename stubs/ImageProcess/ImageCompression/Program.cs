// Stand-in for the GIF optimiser the add-in runs as Lib\ImageProcess\ImageCompression.exe, with the
// arguments the add-in passes: "-O1|-O2|-O3 [--colors N] -o dest src". A still GIF is written again
// with at most N colours (the colour channels are coarsened until no more than N are left); an
// animated GIF is copied as it is, its frames not being merged here.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace ImageCompression
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string output = null, input = null;
            var colors = 256;
            for (var i = 0; i < args.Length; i++)
            {
                if (args[i] == "-o" && i + 1 < args.Length)
                    output = args[++i];
                else if (args[i] == "--colors" && i + 1 < args.Length)
                    colors = Math.Max(2, Math.Min(256, int.Parse(args[++i])));
                else if (!args[i].StartsWith("-", StringComparison.Ordinal))
                    input = args[i];
            }
            if (input == null || output == null)
            {
                Console.Error.WriteLine("usage: ImageCompression -O3 [--colors N] -o dest src");
                return 1;
            }
            try
            {
                using (var image = Image.FromStream(new MemoryStream(File.ReadAllBytes(input))))
                {
                    if (!image.RawFormat.Equals(ImageFormat.Gif))
                    {
                        Console.Error.WriteLine(input + " is not a GIF file.");
                        return 1;
                    }
                    // The frames of the picture's own dimension (time for an animated GIF).
                    if (image.GetFrameCount(new FrameDimension(image.FrameDimensionsList[0])) > 1)
                    {
                        File.Copy(input, output, true);
                        return 0;
                    }
                    using (var reduced = Reduce(new Bitmap(image), colors))
                        reduced.Save(output, ImageFormat.Gif);
                }
                return 0;
            }
            catch (Exception e) when (e is IOException || e is ArgumentException || e is UnauthorizedAccessException)
            {
                Console.Error.WriteLine(input + ": " + e.Message);
                return 1;
            }
        }

        /// <summary>Drops low bits of each channel until the picture has at most the given number of colours.</summary>
        private static Bitmap Reduce(Bitmap bitmap, int colors)
        {
            for (var shift = 0; shift < 8; shift++)
            {
                var mask = 0xFF << shift & 0xFF;
                var seen = new HashSet<int>();
                for (var y = 0; y < bitmap.Height && seen.Count <= colors; y++)
                    for (var x = 0; x < bitmap.Width && seen.Count <= colors; x++)
                        seen.Add(bitmap.GetPixel(x, y).ToArgb() & (mask << 16 | mask << 8 | mask));
                if (seen.Count > colors)
                    continue;
                for (var y = 0; y < bitmap.Height; y++)
                    for (var x = 0; x < bitmap.Width; x++)
                    {
                        var c = bitmap.GetPixel(x, y);
                        bitmap.SetPixel(x, y, Color.FromArgb(c.A, c.R & mask, c.G & mask, c.B & mask));
                    }
                break;
            }
            return bitmap;
        }
    }
}
