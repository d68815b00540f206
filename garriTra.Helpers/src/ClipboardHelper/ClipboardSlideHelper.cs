/*
 * Moves PowerPoint slides through the clipboard and can save a copied slide as a standalone
 * presentation file. Copying validates the clipboard, clears it, calls the slide's Copy and
 * validates again, then reads back the data object. The slide package format holds a zip package
 * in a memory stream. Export copies that stream, rewrites the package's content-types part in
 * memory and writes the bytes to disk.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using MvvmCross;
using MvvmCross.Logging;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Helpers.ClipboardHelper
{
    public static class ClipboardSlideHelper
    {
        /// <summary>
        /// Any failure is logged as fatal and swallowed, so a later clipboard read may return stale
        /// or missing data.
        /// </summary>
        public static void TryCopy(this Slide slide)
        {
            try
            {
                ClipboardGeneralHelper.ValidClipboard();
                ClipboardGeneralHelper.ClearClipboard();
                slide.Copy();
                ClipboardGeneralHelper.ValidClipboard();
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Fatal(ex, "fail to copy slide");
            }
        }

        public static IDataObject GetClipboardDataObject(this Slide slide)
        {
            TryCopy(slide);
            return ClipboardGeneralHelper.GetClipboardDataObject();
        }

        /// <summary>
        /// Yields null if the format is absent, if the data is not a MemoryStream, or if reading
        /// throws.
        /// </summary>
        public static MemoryStream GetSlideData(this IDataObject dataObject)
        {
            try
            {
                return ClipboardGeneralHelper.GetClipboardData(dataObject, ClipboardGeneralHelper.SlideDataFormat) as MemoryStream;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static void SetSlideDataToClipboard(MemoryStream memoryStream)
        {
            ClipboardGeneralHelper.SetClipboardData(ClipboardGeneralHelper.SlideDataFormat, memoryStream);
        }

        public static void CopyAndExport(this Slide slide, string filePath)
        {
            var clipboardDataObject = slide.GetClipboardDataObject();
            var memoryStream = clipboardDataObject.GetSlideData();
            // The clipboard stream is copied into a new stream that the zip archive can update
            // without touching the original.
            using (var newMemoryStream = new MemoryStream())
            {
                memoryStream.CopyTo(newMemoryStream);


                // leaveOpen is true so newMemoryStream is still usable after the archive is
                // disposed.
                using (var archive = new ZipArchive(newMemoryStream, ZipArchiveMode.Update, true))
                {
                    const string contentTypesXml = "[Content_Types].xml";
                    var contentTypesEntry = archive.GetEntry(contentTypesXml);
                    using (var entryStream = contentTypesEntry.Open())
                    {
                        using (var streamReader = new StreamReader(entryStream))
                        {
                            // Swaps the macro-enabled main part content type for the plain
                            // presentation one, so the saved package declares itself an ordinary
                            // presentation.
                            var contentTypes = streamReader.ReadToEnd().Replace("application/vnd.ms-powerpoint.presentation.macroEnabled.main+xml", "application/vnd.openxmlformats-officedocument.presentationml.presentation.main+xml");

                            streamReader.Close();

                            // The entry is deleted and recreated rather than overwritten, so no
                            // trailing bytes of the longer old text can remain when the new text
                            // is shorter.
                            contentTypesEntry.Delete();

                            using (var entryOpen = archive.CreateEntry(contentTypesXml).Open())
                            {
                                using (var streamWriter = new StreamWriter(entryOpen))
                                {
                                    streamWriter.Write(contentTypes);

                                    streamWriter.Close();

                                    // Disposing the archive here writes the zip's central
                                    // directory into the stream; ToArray before this would produce
                                    // an incomplete package.
                                    archive.Dispose();

                                    File.WriteAllBytes(filePath, newMemoryStream.ToArray());
                                }
                            }

                        }
                    }
                }
            }
        }
    }
}
