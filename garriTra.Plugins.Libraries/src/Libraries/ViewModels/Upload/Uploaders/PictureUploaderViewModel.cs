/*
 * Uploads picture files. Each image is compressed twice from the source file: a smaller preview
 * and a larger stored copy. The stored copy keeps the source file's extension.
 */
#region

using System.Collections.Concurrent;
using System.IO;
using System.Threading.Tasks;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ImageHelper;
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Helpers;
using garriTra.Plugins.Libraries.Models;
using garriTra.Plugins.Libraries.Models.Content;
using garriTra.Plugins.Libraries.Properties;
using MvvmCross.Logging;
using Newtonsoft.Json;

#endregion

namespace garriTra.Plugins.Libraries.ViewModels.Upload.Uploaders
{
    public class PictureUploaderViewModel : CommonFileUploaderViewModel
    {
        public PictureUploaderViewModel() : base(ContentKind.Picture, Resources.UploaderPicture_ImagesFilter)
        {
        }

        protected override Task<UploadModel> GenerateUpload(string item)
        {
            // Both copies use uniform stretch and the same other arguments; only the size argument
            // differs, 960 for the preview and 1920 for the stored file.
            return UploadHelper.GetUpload(Kind, TempFolder,
                galleryPath => item.CompressThumbnail(galleryPath, 960, 0, Stretch.Uniform, 80),
                filePath => item.CompressThumbnail(filePath, 1920, 0, Stretch.Uniform, 80), Path.GetExtension(item));
        }
    }
}
