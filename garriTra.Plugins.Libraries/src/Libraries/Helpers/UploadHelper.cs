/*
 * Builds an UploadModel for a library item. It generates a GUID, derives gallery, thumbnail and
 * source file paths from it in one folder, and calls caller-supplied callbacks to write the actual
 * files at those paths. Names follow the pattern uniqueId.part.language.extension. The full
 * GetUpload runs the gallery callbacks first, then the thumbnail step, then the source file
 * callback, and builds the model last, because the model's constructor reads file sizes from disk.
 * The shorter overloads supply default extensions and fall back to copying the first gallery image
 * as the thumbnail.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Models.Content;

namespace garriTra.Plugins.Libraries.Helpers
{
    public static class UploadHelper
    {
        public static string GetUniqueId()
        {
            return Guid.NewGuid().ToString();
        }

        public static string GetThumbnailName(string uniqueId,
                                              string language = UploadConst.DefaultLanguage,
                                              string extension = UploadConst.DefaultThumbnailExtension)
        {
            // Example: id "abc" with the defaults gives "abc.thumbnail.zh-Hans.jpg". A leading dot
            // on the extension is stripped, so ".png" and "png" produce the same name.
            return $"{uniqueId}.thumbnail.{language}.{extension.TrimStart('.')}";
        }

        public static string GetGalleryName(string uniqueId,
                                            int index = 0,
                                            string language = UploadConst.DefaultLanguage,
                                            string extension = UploadConst.DefaultGalleryExtension)
        {
            return $"{uniqueId}.gallery-{index}.{language}.{extension.TrimStart('.')}";
        }

        public static string GetFileName(string uniqueId,
                                         string fileKey = "default",
                                         string language = UploadConst.DefaultLanguage,
                                         string extension = UploadConst.DefaultGalleryExtension)
        {
            // With the defaults, id "abc" gives "abc.source-default.zh-Hans.jpg", since the
            // default extension here is the gallery one.
            return $"{uniqueId}.source-{fileKey}.{language}.{extension.TrimStart('.')}";
        }

        public static Task<UploadModel> GetUpload(ContentKind kind,
                                                  string folder,
                                                  Action<string, int> getGallery,
                                                  int galleryCount,
                                                  string galleryExtension,
                                                  Action<string> getThumbnail,
                                                  string thumbnailExtension,
                                                  Action<string> getFile,
                                                  string fileExtension)
        {
            var uniqueId = GetUniqueId();
            // ToList runs the Select immediately, so each gallery callback fires once, in index
            // order, before the thumbnail step.
            var galleryList = Enumerable.Range(0, galleryCount)
                                        .Select(index =>
                                            {
                                                var sourceFilePath = Path.Combine(folder,
                                                    GetGalleryName(uniqueId, index,
                                                        extension: galleryExtension));
                                                getGallery?.Invoke(sourceFilePath, index);
                                                return sourceFilePath;
                                            })
                                        .ToList();

            var thumbnailPath = Path.Combine(folder, GetThumbnailName(uniqueId, extension: thumbnailExtension));
            // Without a thumbnail callback, the first gallery file is copied. This needs
            // galleryCount of at least one and needs getGallery to have created that file.
            // File.Copy throws if the target already exists.
            if (getThumbnail == null)
            {
                File.Copy(galleryList[0], thumbnailPath);
            }
            else
            {
                getThumbnail(thumbnailPath);
            }

            var zipPath = Path.Combine(folder, GetFileName(uniqueId, extension: fileExtension));
            getFile?.Invoke(zipPath);

            // The constructor sums the byte lengths of every gallery file, the source file and the
            // thumbnail, so all of them must exist on disk at this point or it throws.
            var uploadModel = new UploadModel(kind, uniqueId, thumbnailPath, galleryList, zipPath);

            return Task.FromResult(uploadModel);
        }

        public static Task<UploadModel> GetUpload(ContentKind kind,
                                                  string folder,
                                                  Action<string, int> getGallery,
                                                  int galleryCount,
                                                  Action<string> getFile,
                                                  string fileExtension)
        {
            return GetUpload(kind, folder, getGallery, galleryCount, UploadConst.DefaultGalleryExtension,
                null, UploadConst.DefaultThumbnailExtension, getFile, fileExtension);
        }

        public static Task<UploadModel> GetUpload(ContentKind kind,
                                                  string folder,
                                                  Action<string> getGallery,
                                                  Action<string> getFile,
                                                  string fileExtension)
        {
            // The one-argument gallery callback is wrapped to ignore the index, and exactly one
            // gallery image is requested.
            return GetUpload(kind, folder, (s, i) => getGallery?.Invoke(s), 1, getFile, fileExtension);
        }
    }
}
