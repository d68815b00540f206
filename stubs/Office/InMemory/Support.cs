// Stand-in for PowerPoint's interop assembly: helpers of the small in-memory PowerPoint (errors in
// PowerPoint's COM form, COM-style 1-based index resolution, colours, image files).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint.InMemory
{
    /// <summary>The COM errors PowerPoint raises, with its HRESULT for an invalid request.</summary>
    internal static class Errors
    {
        internal const int InvalidRequest = unchecked((int)0x80048240);
        internal const int OutOfRange = unchecked((int)0x80070057);

        internal static COMException Invalid(string member, string text) =>
            new COMException(member + " : Invalid request.  " + text, InvalidRequest);

        internal static COMException Range(string member, object index) =>
            new COMException(member + " : Integer out of range. " + index + " is not in the valid range.", OutOfRange);
    }

    /// <summary>
    /// A list PowerPoint hands out as it stands: counted, enumerated, and its items got by 1-based
    /// number (or name, where they have one). Each subclass gives the indexer and Item of its type.
    /// </summary>
    public abstract class ListImpl<T> : IEnumerable
    {
        private protected readonly List<T> Items;
        private readonly Func<T, string> _name;
        private readonly string _member;
        private readonly bool _snapshot;

        /// <param name="snapshot">Enumerate a copy, so that the loop may delete or add items.</param>
        private protected ListImpl(List<T> items, Func<T, string> name, string member, bool snapshot = false)
        {
            Items = items;
            _name = name;
            _member = member;
            _snapshot = snapshot;
        }

        public int Count => Items.Count;

        private protected T One(object index) => Index.One(Items, index, _name, _member);

        public IEnumerator GetEnumerator() => (_snapshot ? new List<T>(Items) : Items).GetEnumerator();
    }

    /// <summary>Resolves the Index arguments that PowerPoint collections take (1-based int, name, or an array of them).</summary>
    internal static class Index
    {
        internal static bool IsMissing(object index) => index == null || index is Missing || index == Type.Missing;

        internal static T One<T>(IList<T> items, object index, Func<T, string> name, string member)
        {
            if (IsMissing(index))
            {
                throw Errors.Invalid(member, "An index is needed.");
            }
            if (index is string text)
            {
                foreach (var item in items)
                {
                    if (string.Equals(name(item), text, StringComparison.OrdinalIgnoreCase))
                    {
                        return item;
                    }
                }
                throw Errors.Invalid(member, "Item " + text + " not found in the collection.");
            }
            var i = Convert.ToInt32(index);
            if (i < 1 || i > items.Count)
            {
                throw Errors.Range(member, i);
            }
            return items[i - 1];
        }

        /// <summary>All items when the index is missing, else the named/numbered ones in the order given.</summary>
        internal static List<T> Many<T>(IList<T> items, object index, Func<T, string> name, string member)
        {
            if (IsMissing(index))
            {
                return new List<T>(items);
            }
            if (index is string || !(index is IEnumerable many))
            {
                return new List<T> { One(items, index, name, member) };
            }
            var result = new List<T>();
            foreach (var each in many)
            {
                result.Add(One(items, each, name, member));
            }
            return result;
        }
    }

    /// <summary>Colours as COM RGB integers (red in the low byte).</summary>
    internal static class Rgb
    {
        internal static int Of(int r, int g, int b) => r | (g << 8) | (b << 16);

        internal static int FromHex(string hex)
        {
            var v = Convert.ToInt32(hex, 16);
            return Of((v >> 16) & 0xFF, (v >> 8) & 0xFF, v & 0xFF);
        }

        internal static string ToHex(int rgb) => ((rgb & 0xFF) << 16 | (rgb & 0xFF00) | ((rgb >> 16) & 0xFF)).ToString("X6");
    }

    /// <summary>Reads picture sizes from file headers and writes plain (blank) images.</summary>
    internal static class ImageFiles
    {
        /// <summary>Pixel size of a PNG, GIF, BMP or JPEG file, or null when the header is not one of them.</summary>
        internal static (int Width, int Height)? ReadSize(string path)
        {
            var b = File.ReadAllBytes(path);
            if (b.Length > 24 && b[0] == 0x89 && b[1] == (byte)'P' && b[2] == (byte)'N' && b[3] == (byte)'G')
            {
                return (BigEndian(b, 16), BigEndian(b, 20));
            }
            if (b.Length > 10 && b[0] == (byte)'G' && b[1] == (byte)'I' && b[2] == (byte)'F')
            {
                return (b[6] | b[7] << 8, b[8] | b[9] << 8);
            }
            if (b.Length > 26 && b[0] == (byte)'B' && b[1] == (byte)'M')
            {
                return (BitConverter.ToInt32(b, 18), Math.Abs(BitConverter.ToInt32(b, 22)));
            }
            if (b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8)
            {
                var i = 2;
                while (i + 9 < b.Length)
                {
                    if (b[i] != 0xFF) { i++; continue; }
                    var marker = b[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        return (b[i + 7] << 8 | b[i + 8], b[i + 5] << 8 | b[i + 6]);
                    }
                    i += 2 + (b[i + 2] << 8 | b[i + 3]);
                }
            }
            return null;
        }

        private static int BigEndian(byte[] b, int at) => b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];

        /// <summary>
        /// Writes a blank image of the given pixel size filled with one colour. PNG and BMP are written
        /// here; other formats go through System.Drawing.
        /// </summary>
        internal static void WriteBlank(string path, string filter, int width, int height, int rgb)
        {
            width = Math.Max(1, width);
            height = Math.Max(1, height);
            var dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            byte r = (byte)(rgb & 0xFF), g = (byte)((rgb >> 8) & 0xFF), bl = (byte)((rgb >> 16) & 0xFF);
            // The file holds one colour only, whereas PowerPoint's Export writes a rendered
            // picture of the slide or shape.
            switch ((filter ?? "png").Trim().TrimStart('.').ToLowerInvariant())
            {
                case "png":
                    File.WriteAllBytes(path, Png(width, height, r, g, bl));
                    break;
                case "bmp":
                    File.WriteAllBytes(path, Bmp(width, height, r, g, bl));
                    break;
                default:
                    WithSystemDrawing(path, filter, width, height, r, g, bl);
                    break;
            }
        }

        private static void WithSystemDrawing(string path, string filter, int width, int height, byte r, byte g, byte b)
        {
            System.Drawing.Imaging.ImageFormat format;
            switch (filter.Trim().TrimStart('.').ToLowerInvariant())
            {
                case "jpg":
                case "jpeg":
                    format = System.Drawing.Imaging.ImageFormat.Jpeg;
                    break;
                case "gif":
                    format = System.Drawing.Imaging.ImageFormat.Gif;
                    break;
                case "tif":
                case "tiff":
                    format = System.Drawing.Imaging.ImageFormat.Tiff;
                    break;
                case "emf":
                case "wmf":
                case "svg":
                    // Vector formats need PowerPoint's renderer; writing a bitmap under their name would
                    // mislead, so they are refused.
                    throw Errors.Invalid("Export", "The in-memory PowerPoint cannot write " + filter + " files.");
                default:
                    throw Errors.Invalid("Export", "Unknown filter " + filter + ".");
            }
            using (var bitmap = new System.Drawing.Bitmap(width, height))
            using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
            {
                graphics.Clear(System.Drawing.Color.FromArgb(r, g, b));
                bitmap.Save(path, format);
            }
        }

        private static byte[] Bmp(int width, int height, byte r, byte g, byte b)
        {
            var stride = (width * 3 + 3) & ~3;
            var size = 54 + stride * height;
            var data = new byte[size];
            data[0] = (byte)'B'; data[1] = (byte)'M';
            BitConverter.GetBytes(size).CopyTo(data, 2);
            BitConverter.GetBytes(54).CopyTo(data, 10);
            BitConverter.GetBytes(40).CopyTo(data, 14);
            BitConverter.GetBytes(width).CopyTo(data, 18);
            BitConverter.GetBytes(height).CopyTo(data, 22);
            BitConverter.GetBytes((short)1).CopyTo(data, 26);
            BitConverter.GetBytes((short)24).CopyTo(data, 28);
            BitConverter.GetBytes(stride * height).CopyTo(data, 34);
            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    var at = 54 + y * stride + x * 3;
                    data[at] = b; data[at + 1] = g; data[at + 2] = r;
                }
            }
            return data;
        }

        private static byte[] Png(int width, int height, byte r, byte g, byte b)
        {
            var raw = new byte[(width * 3 + 1) * height];
            for (var y = 0; y < height; y++)
            {
                var row = y * (width * 3 + 1);
                raw[row] = 0;
                for (var x = 0; x < width; x++)
                {
                    raw[row + 1 + x * 3] = r; raw[row + 2 + x * 3] = g; raw[row + 3 + x * 3] = b;
                }
            }
            byte[] deflated;
            using (var ms = new MemoryStream())
            {
                using (var ds = new DeflateStream(ms, CompressionMode.Compress, true))
                {
                    ds.Write(raw, 0, raw.Length);
                }
                deflated = ms.ToArray();
            }
            var zlib = new byte[deflated.Length + 6];
            zlib[0] = 0x78; zlib[1] = 0x9C;
            deflated.CopyTo(zlib, 2);
            uint a = 1, s = 0;
            foreach (var x in raw) { a = (a + x) % 65521; s = (s + a) % 65521; }
            PutBig(zlib, zlib.Length - 4, (s << 16) | a);

            var header = new byte[13];
            PutBig(header, 0, (uint)width);
            PutBig(header, 4, (uint)height);
            header[8] = 8; header[9] = 2; header[10] = 0; header[11] = 0; header[12] = 0;
            using (var png = new MemoryStream())
            {
                png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
                Chunk(png, "IHDR", header);
                Chunk(png, "IDAT", zlib);
                Chunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }

        private static void PutBig(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            var len = new byte[4];
            PutBig(len, 0, (uint)data.Length);
            s.Write(len, 0, 4);
            var typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
            s.Write(typeBytes, 0, 4);
            s.Write(data, 0, data.Length);
            var crc = Crc(typeBytes, data);
            var c = new byte[4];
            PutBig(c, 0, crc);
            s.Write(c, 0, 4);
        }

        private static uint[] _crcTable;

        private static uint Crc(byte[] type, byte[] data)
        {
            if (_crcTable == null)
            {
                var table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    var c = n;
                    for (var k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                _crcTable = table;
            }
            var crc = 0xFFFFFFFFu;
            foreach (var x in type) crc = _crcTable[(crc ^ x) & 0xFF] ^ (crc >> 8);
            foreach (var x in data) crc = _crcTable[(crc ^ x) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }
    }
}
