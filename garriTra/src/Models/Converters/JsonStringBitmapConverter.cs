/*
 * Converts a Bitmap to and from JSON: reading passes the JSON string to the IDownloadManager
 * registered with MvvmCross, blocks until the download finishes and decodes the returned bytes as
 * an image. Writing emits an empty string, so a bitmap does not survive a write and read.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using garriTra.Models.Client;
using MvvmCross;
using Newtonsoft.Json;

namespace garriTra.Models.Converters {
    public class JsonStringBitmapConverter : JsonConverter<Bitmap> {
        public override void WriteJson(JsonWriter writer, Bitmap value, JsonSerializer serializer) {
            writer.WriteValue(string.Empty);
        }

        public override Bitmap ReadJson(JsonReader reader, Type objectType, Bitmap existingValue, bool hasExistingValue,
                                        JsonSerializer serializer) {
            var itemString = reader.Value as string;

            // Returns null when the token is not a string or when no download manager is
            // registered.
            if (itemString == null || !Mvx.IoCProvider.TryResolve<IDownloadManager>(out var downloadManager)) {
                return null;
            }

            // ReadJson is synchronous, so the download runs on the thread pool and this thread
            // waits for it. Only the byte array of the returned pair is used.
            var (bytes, _) = Task.Run(async () =>
            {
                return await downloadManager.Download(itemString);
            }).ConfigureAwait(false).GetAwaiter().GetResult();
            
            return new Bitmap(new MemoryStream(bytes));
        }
    }
}
