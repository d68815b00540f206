using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading.Tasks;
using DocumentFormat.OpenXml.Packaging;
using Ionic.Zip;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using garriTra.Helpers.ImageHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.StreamHelper;
using garriTra.Models.Content;
using MessageBox = System.Windows.MessageBox;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Models.Helpers
{
    /// <summary>
    /// Holds no state apart from the shared serializer settings; most public members are extension
    /// methods on ConfigModel that read and write files under a folder the caller gives.
    /// </summary>
    public static class ContentHelper
    {
        #region Tools

        /// <summary>
        /// Pixel width of every exported gallery image; the height is derived from the slide's
        /// aspect ratio in ExportGallery.
        /// </summary>
        private static readonly int ThumbnailWidth = 640;

        /// <summary>
        /// SaveConfig reads these settings on each call, so replacing them through the public
        /// setter changes how every later config file is written.
        /// </summary>
        public static JsonSerializerSettings JsonSerializerSettings { get; set; }

        static ContentHelper()
        {
            // Properties are written in camelCase and nulls are left out, so a translation whose
            // Gallery is null produces no gallery key at all.
            JsonSerializerSettings = new JsonSerializerSettings
                                     {
                                         ContractResolver = new CamelCasePropertyNamesContractResolver(),
                                         NullValueHandling = NullValueHandling.Ignore
                                     };
        }

        public static bool ValidUniqueId(string id)
        {
            // Matches the 8-4-4-4-12 hyphenated layout; with IgnoreCase the class a-z0-9 accepts
            // any letter, not only hex digits, so letters beyond f also pass.
            const string pattern = @"^[a-z0-9]{8}-([a-z0-9]{4}-){3}[a-z0-9]{12}$";
            // Regex.IsMatch throws ArgumentNullException when id is null, and GenerateUniqueId
            // passes that on to its caller.
            return Regex.IsMatch(id, pattern, RegexOptions.IgnoreCase);
        }

        public static string GenerateNewGuid()
        {
            // The default Guid format is 32 lowercase hex digits in 8-4-4-4-12 groups, which
            // ValidUniqueId accepts.
            return Guid.NewGuid()
                       .ToString();
        }

        public static string GenerateUniqueId(string id)
        {
            // A well-formed id is kept as it is, while anything else, such as "abc", is replaced
            // by a fresh GUID.
            if (ValidUniqueId(id))
            {
                return id;
            }
            return GenerateNewGuid();
        }

        public static string CreateGuidConfigFile(string guidFilePath)
        {
            // An existing file's text is returned unchanged and unvalidated, so the id stays the
            // same across runs; only the first call creates and writes one.
            if (File.Exists(guidFilePath))
            {
                return File.ReadAllText(guidFilePath);
            }
            var id = GenerateNewGuid();
            File.WriteAllText(guidFilePath, id);
            return id;
        }

        public static ContentType? GuessContentType(string fileName)
        {
            // Names follow a "<type>-<rest>" pattern; a name with no hyphen has no type prefix.
            if (!fileName.Contains("-"))
            {
                return null;
            }
            var typeString = fileName.Split('-')[0];
            int i;
            // Enum.TryParse also accepts numeric strings, so without this check "3-intro" would
            // map to whatever enum member has the value 3.
            if (int.TryParse(typeString, out i)) //digit
            {
                return null;
            }
            ContentType type;
            // Case-insensitive match, so "Video-intro.mp4" and "video-intro.mp4" give the same
            // member if one is named Video.
            if (Enum.TryParse(typeString, true, out type))
            {
                return type;
            }
            return null;
        }

        /// <summary>
        /// Returns everything from the first hyphen on, hyphen included: "video-intro.mp4" gives
        /// "-intro.mp4"; a name without a hyphen gives null.
        /// </summary>
        public static string GuessSuffixName(string fileName)
        {
            if (!fileName.Contains("-"))
            {
                return null;
            }
            return fileName
                .Substring(fileName.IndexOf('-'));
        }

        #endregion

        #region Thumbnail & Gallery Export

        /// <summary>
        /// Only the "en" translation gets a thumbnail; when none exists nothing is copied and the
        /// config is not saved. The target name comes from UniqueId, not from the preview file's
        /// name.
        /// </summary>
        public static void ExportThumbnailFromFile(this ConfigModel configModel, string previewFilePath, string todoFolder)
        {
            var model = configModel.Translations.FirstOrDefault(translationModel => translationModel.Language == "en");
            if (model == null)
            {
                return;
            }
            model.Thumbnail = configModel.UniqueId + "-thumbnail.png";
            var filePath = Path.Combine(todoFolder, model.Thumbnail);
            CopyThumbnail(previewFilePath, filePath);
            configModel.SaveConfig(todoFolder);
        }

        /// <summary>
        /// Same as ExportThumbnailFromFile, except the preview is expected at
        /// &lt;previewFolder&gt;/&lt;UniqueId&gt;.pptx.
        /// </summary>
        public static void ExportThumbnailFromFolder(this ConfigModel configModel, string previewFolder, string todoFolder)
        {
            var model = configModel.Translations.FirstOrDefault(translationModel => translationModel.Language == "en");
            if (model == null)
            {
                return;
            }
            model.Thumbnail = configModel.UniqueId + "-thumbnail.png";
            var uniqueId = configModel.UniqueId;
            var previewFilePath = Path.Combine(previewFolder, uniqueId + ".pptx");
            var filePath = Path.Combine(todoFolder, model.Thumbnail);
            CopyThumbnail(previewFilePath, filePath);
            configModel.SaveConfig(todoFolder);
        }

        private static void CopyThumbnail(string previewFilePath, string filePath)
        {
            // The package is opened read-only, and the thumbnail part's bytes are written
            // unchanged to the destination path the caller chose.
            using (var presentation = PresentationDocument.Open(previewFilePath, false))
            {
                using (var stream = presentation.ThumbnailPart.GetStream(FileMode.OpenOrCreate))
                {
                    StreamHelper.WriteStreamToFile(stream, filePath);
                }
            }
        }

        public static void ExportGallery(this ConfigModel configModel, Presentation presentation, string todoFolder, int startSlideIndex = 0)
        {
            var model = configModel.Translations.FirstOrDefault(translationModel => translationModel.Language == "en");
            if (model == null)
            {
                return;
            }
            var uniqueId = configModel.UniqueId;
            // Earlier gallery files for this id are deleted first, so images left over from a
            // longer previous export do not stay behind.
            Directory.GetFiles(todoFolder, uniqueId + "-gallery*")
                     .ToList()
                     .ForEach(FileHelper.TryDeleteFile);
            var presentationHeight = presentation.PageSetup.SlideHeight;
            var presentationWidth = presentation.PageSetup.SlideWidth;
            var gallery = new List<string>();
            var slides = presentation.Slides
                                     .Cast<Slide>()
                                     .ToList();
            for (var i = startSlideIndex; i < slides.Count; i++)
            {
                var slide = slides[i];
                // Hidden slides are skipped but still use up a number, so with startSlideIndex 1
                // and slide index 3 hidden, the files are gallery-1, gallery-2, gallery-4.
                if (slide.SlideShowTransition.Hidden == MsoTriState.msoTrue)
                {
                    continue;
                }
                var fileName = string.Format("{0}-gallery-{1}.jpg", uniqueId, i - startSlideIndex + 1);
                var filePath = Path.Combine(todoFolder, fileName);
                gallery.Add(fileName);
                // Slide size is in points, but only its ratio is used: for a 960×540 slide the
                // export is 640 × (640·540/960) = 640×360 pixels.
                slide.Export(filePath, "JPG", ThumbnailWidth, (int)(ThumbnailWidth * presentationHeight / presentationWidth));
            }
            model.Gallery = gallery;
            configModel.SaveConfig(todoFolder);
        }

        /// <summary>
        /// Returns null when there is no window or no presentation; otherwise a lazy sequence over
        /// the live Slides collection.
        /// </summary>
        public static IEnumerable<Slide> GetAllSlides(DocumentWindow window)
        {
            if (window == null)
            {
                return null;
            }
            var presentation = window.Presentation;
            return presentation?.Slides.Cast<Slide>();
        }

        /// <summary>
        /// Works through the slides in order and stops at the first slide whose async handler
        /// returns false; the sequence is copied to a list first, so the set of slides is fixed
        /// before any handler runs.
        /// </summary>
        public static async Task HandleSlides(IEnumerable<Slide> slides,
                                              Func<Slide, Task<bool>> handleSlide,
                                              bool autoSelect)
        {
            var slideList = slides?.ToList();
            if (slideList == null)
            {
                return;
            }
            foreach (var slide in slideList)
            {
                if (autoSelect)
                {
                    // When autoSelect is on, each slide is selected in the PowerPoint UI and
                    // followed by a 20 ms pause before the handler runs.
                    slide.Select();
                    await Task.Delay(20);
                }
                if (!await handleSlide(slide))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Synchronous-handler variant with the same stop-on-false rule; it is async only because
        /// of the 1 ms pause after each selection.
        /// </summary>
        public static async Task HandleSlides(IEnumerable<Slide> slides,
                                              Func<Slide, bool> handleSlide,
                                              bool autoSelect)
        {
            var slideList = slides?.ToList();
            if (slideList == null)
            {
                return;
            }
            foreach (var slide in slideList)
            {
                if (autoSelect)
                {
                    slide.Select();
                    await Task.Delay(1);
                }
                if (!handleSlide(slide))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Searches the shapes from the last index to the first and returns true on the first shape
        /// the predicate accepts, selecting it when autoSelect is set; it returns false if nothing
        /// matches.
        /// </summary>
        public static async Task<bool> HandleShapes(List<Shape> shapes,
                                                    Func<Shape, bool> handleShape,
                                                    bool autoSelect = true,
                                                    bool needGroupShapes = true)
        {
            for (var i = shapes.Count - 1; i >= 0; i--)
            {
                var shape = shapes[i];
                // For a group, its members are tested before the group shape itself, so a matching
                // member wins over the group; the group is still tested if no member matches.
                if (needGroupShapes && shape.Type == MsoShapeType.msoGroup)
                {
                    var shapeCollection = shape.GroupItems.Cast<Shape>();
                    using (var shapeEnumerator = shapeCollection.GetEnumerator())
                    {
                        while (shapeEnumerator.MoveNext())
                        {
                            var item = shapeEnumerator.Current;
                            if (handleShape(item))
                            {
                                if (autoSelect)
                                {
                                    item.Select();
                                    await Task.Delay(1);
                                }
                                return true;
                            }
                            else
                            {
                                // Members and shapes that do not match have their COM reference
                                // released right away, while a matched one stays alive for the
                                // caller.
                                Marshal.ReleaseComObject(item);
                            }
                        }
                    }
                }
                if (handleShape(shape))
                {
                    // With autoSelect off, a match returns at once, without selecting it or
                    // pausing.
                    if (!autoSelect)
                    {
                        return true;
                    }
                    shape.Select();
                    await Task.Delay(1);
                    return true;
                }
                else
                {
                    Marshal.ReleaseComObject(shape);
                }
            }
            return false;
        }

        public static async Task<bool> HandleShapes(Slide slide,
                                                    Func<Shape, bool> handleShape,
                                                    bool autoSelect = true,
                                                    bool needGroupShapes = true)
        {
            // The live Shapes collection is copied into a list so the index-based reverse walk has
            // a fixed count.
            return await HandleShapes(slide.Shapes.Cast<Shape>().ToList(), handleShape, autoSelect, needGroupShapes);
        }

        public static void ExportImage(string srcFile,
                                       string destFile,
                                       string extension,
                                       int width,
                                       int height,
                                       Stretch stretch)
        {
            // Lowercasing lets "JPG" or "Png" hit the matching case below.
            extension = extension.ToLower();
            // The resized image is first saved to this temporary file beside the destination, then
            // compressed into destFile, and the temporary file is deleted afterwards.
            var tempFile = destFile + ".isl-compress." + extension;
            using (var sourceImage = Image.FromFile(srcFile))
            {
                using (var thumbnail = BitmapHelper.GenerateThumbnail(sourceImage, width, height, stretch))
                {
                    switch (extension)
                    {
                        case "jpg":
                        case "jpeg":
                            thumbnail.Save(tempFile, ImageFormat.Jpeg);
                            // Compression writes destFile at a level of 80; only jpg, jpeg, png
                            // and gif produce output, and any other extension writes nothing to
                            // destFile.
                            ImageCompressorHelper.CompressJpg(tempFile, destFile, 80);
                            break;
                        case "png":
                            thumbnail.Save(tempFile, ImageFormat.Png);
                            ImageCompressorHelper.CompressPng(tempFile, destFile, 80);
                            break;
                        case "gif":
                            thumbnail.Save(tempFile, ImageFormat.Gif);
                            ImageCompressorHelper.CompressGif(tempFile, destFile, GifOptimizationLevel.O3, 0);
                            break;
                    }
                    FileHelper.TryDeleteFile(tempFile);
                }
            }
        }

        #endregion

        #region Build

        public static void BuildZip(IEnumerable<ConfigModel> configModels, string todoFolder, string zipFilePath)
        {
            var srcFiles = configModels.SelectMany(config =>
                                                   {
                                                       var srcFiles2 = new List<string>
                                                                       {
                                                                           config.UniqueId + ".json"
                                                                       };
                                                       foreach (var model in config.Translations)
                                                       {
                                                           if (model == null)
                                                           {
                                                               break;
                                                           }
                                                           var modelGallery = model.Gallery;
                                                           if (modelGallery != null)
                                                           {
                                                               srcFiles2.AddRange(modelGallery);
                                                           }
                                                           var modelFile = model.File;
                                                           var filesByLanguage = modelFile?.Values.ToList();
                                                           if (filesByLanguage != null)
                                                           {
                                                               srcFiles2.AddRange(filesByLanguage);
                                                           }
                                                           var modelThumbnail = model.Thumbnail;
                                                           if (modelThumbnail != null)
                                                           {
                                                               srcFiles2.Add(modelThumbnail);
                                                           }
                                                       }
                                                       return srcFiles2;
                                                   })
                                   .Select(s => Path.Combine(todoFolder, s))
                                   .Where(File.Exists);
            using (var zipFile = new ZipFile(zipFilePath))
            {
                // Passing "" as the directory puts every file at the zip root, so two names that
                // are the same across configs would clash.
                zipFile.AddFiles(srcFiles, "");
                zipFile.Save();
            }
        }

        #endregion

        public static string SaveConfig(this ConfigModel configModel, string todoFolderPath)
        {
            // The config is always written as <UniqueId>.json inside the given folder, and the
            // full path is returned.
            var filePath = Path.Combine(todoFolderPath, configModel.UniqueId + ".json");
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return null;
            }
            // BeforeSaveConfig strips paths to bare file names before the JSON is produced, so the
            // file written here holds only the bare names.
            BeforeSaveConfig(configModel);
            // Serialization happens after BeforeSaveConfig has stripped the paths, and it uses the
            // shared camelCase settings.
            var content = JsonConvert.SerializeObject(configModel, JsonSerializerSettings);
            File.WriteAllText(filePath, content);
            return filePath;
        }

        /// <summary>
        /// Changes the model in place: Path.GetFileName turns "C:\\work\\a-thumbnail.png" into
        /// "a-thumbnail.png" for the thumbnail, the gallery entries and the file values.
        /// </summary>
        private static void BeforeSaveConfig(ConfigModel configModel)
        {
            configModel.Translations.ForEach(model =>
                                             {
                                                 if (!string.IsNullOrEmpty(model.Thumbnail))
                                                 {
                                                     model.Thumbnail = Path.GetFileName(model.Thumbnail);
                                                 }
                                                 if (model.Gallery != null)
                                                 {
                                                     // Null or empty gallery entries are dropped rather
                                                     // than kept as blanks; the result is a lazy query
                                                     // over the previous gallery.
                                                     model.Gallery = model.Gallery.Select(s => string.IsNullOrEmpty(s) ? string.Empty : Path.GetFileName(s))
                                                                          .Where(s => !string.IsNullOrEmpty(s));
                                                 }
                                                 if (model.File != null)
                                                 {
                                                     // Iterates over a copy because assigning to
                                                     // model.File while enumerating that same dictionary
                                                     // would throw InvalidOperationException.
                                                     foreach (var m in new Dictionary<string, string>(model.File))
                                                     {
                                                         var fileName = m.Value;
                                                         if (!string.IsNullOrEmpty(fileName))
                                                         {
                                                             model.File[m.Key] = Path.GetFileName(fileName);
                                                         }
                                                     }
                                                 }
                                             });
        }

        /// <summary>
        /// Splits on plain commas with no quote handling, so a quoted field that contains a comma
        /// becomes two fields. An empty string yields a table with no columns.
        /// </summary>
        public static DataTable ConvertCsvtoDataTable(string s)
        {
            var dt = new DataTable();
            using (var sr = new StringReader(s))
            {
                var headers = sr.ReadLine()
                                ?.Split(',');
                if (headers == null)
                {
                    return dt;
                }
                foreach (var header in headers)
                {
                    dt.Columns.Add(header);
                }
                while (true)
                {
                    var rows = sr.ReadLine()
                                 ?.Split(',');
                    if (rows == null)
                    {
                        break;
                    }
                    var dr = dt.NewRow();
                    // Only as many fields as there are headers are read, so extra fields on a row
                    // are ignored.
                    for (var i = 0; i < headers.Length; i++)
                    {
                        dr[i] = rows[i];
                    }
                    dt.Rows.Add(dr);
                }
            }
            return dt;
        }
    }
}
