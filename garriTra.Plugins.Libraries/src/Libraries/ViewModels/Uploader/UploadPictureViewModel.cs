/*
 * Lets the user pick image files, makes three resized copies of each in a temporary folder, and
 * lists the resulting upload entries in the view. The command, built on first use, opens a
 * multi-select file dialog, then converts the chosen files one by one on a background task while a
 * progress dialog is shown. ConvertImageToUploadModel writes the copies under one new GUID and
 * wraps their paths in an UploadModel. Uploads is set only after the whole progress task has been
 * awaited.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Helpers.ImageHelper;
using garriTra.Models.Plugin;
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Models;
using garriTra.Plugins.Libraries.Models.Content;
using Prism.Commands;

namespace garriTra.Plugins.Libraries.ViewModels.Uploader
{
    public class UploadPictureViewModel : UploaderViewModel
    {
        #region Constructors

        /// <summary>
        /// Fixes the base uploader to image content and sets the header text, the view type and a
        /// uniform grid layout with 150 by 83 cells and a 5-unit margin.
        /// </summary>
        public UploadPictureViewModel(IMetroDialogModel viewModel)
            : base(viewModel, ContentKind.Image)
        {
            this.Header = Properties.Resources.RibbonButtonUploadPictures_Label;
            this.ViewType = typeof(UploaderPictureView);
            this.UniformLayout = new UniformLayoutModel(2, 3, new Size(150, 83), new Thickness(5));
        }

        #endregion

        #region Commands

        private DelegateCommand _loadPicturesFromFilesCommand;
        public DelegateCommand LoadPicturesFromFilesCommand
        {
            get
            {
                // Created on the first read and cached in the field, so every later read returns
                // the same command.
                return this._loadPicturesFromFilesCommand ?? (this._loadPicturesFromFilesCommand = new DelegateCommand(
                    async () =>
                    {
                        string[] sourceFilePaths;
                        using (var dlg = new OpenFileDialog())
                        {
                            dlg.Multiselect = true;
                            dlg.Filter = Properties.Resources.UploadPictures_ImagesFilter;
                            // Cancelling or closing the dialog returns before any work, leaving
                            // the current Uploads untouched.
                            if (dlg.ShowDialog() != DialogResult.OK)
                            {
                                return;
                            }
                            sourceFilePaths = dlg.FileNames;
                        }
                        // Filled by the background task and read here only after the await
                        // completes.
                        var uploadModels = new List<UploadModel>();
                        await DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(this.DialogCoordinator, this.ThisViewModel,
                            garriTra.Controls.Properties.Resources.Loading,
                            garriTra.Controls.Properties.Resources.PleaseBePatient,
                            controller => Task.Run(() =>
                            {
                                for (int i = 0; i < sourceFilePaths.Length; ++i)
                                {
                                    var sourceFilePath = sourceFilePaths[i];
                                    var model = ConvertImageToUploadModel(sourceFilePath);
                                    uploadModels.Add(model);
                                    // Casting before dividing avoids integer division; with four
                                    // files progress reads 0.25, 0.5, 0.75, then 1.0.
                                    controller.SetProgress((double) (i + 1)/sourceFilePaths.Length);
                                }
                            }),
                            "fail to load source files",
                            null);
                        // Replaces the whole collection, so pictures from an earlier load are
                        // dropped rather than appended to.
                        this.Uploads = new ObservableCollection<UploadModel>(uploadModels);
                    }));
            }
        }

        #endregion

        #region Utilities

        /// <summary>
        /// For "a.png" and GUID g it writes "g-s.png" at 1920, "g.png" at 256 by 144 and "g-1.png"
        /// at 640, all keeping the source extension. The "-s" copy becomes the "default" source,
        /// "-1" the only preview, and the unsuffixed file the thumbnail.
        /// </summary>
        private UploadModel ConvertImageToUploadModel(string imgPath)
        {
            string ext = Path.GetExtension(imgPath);

            string guid = System.Guid.NewGuid().ToString();

            string sname = guid + "-s" + ext;
            string spath = Path.Combine(this.TempFolder, sname);
            ImageCompressorHelper.CompressThumbnail(imgPath, spath, 1920, 0, Stretch.UniformToFill, 80);

            string thumbnail = guid + ext;
            string thumbnailPath = Path.Combine(this.TempFolder, thumbnail);
            ImageCompressorHelper.CompressThumbnail(imgPath, thumbnailPath, 256, 144, Stretch.UniformToNoScaling, 80);

            string sname1 = guid + "-1" + ext;
            string spath1 = Path.Combine(this.TempFolder, sname1);
            ImageCompressorHelper.CompressThumbnail(imgPath, spath1, 640, 0, Stretch.UniformToFill, 80);

            var source = new Dictionary<string, string>()
            {
                {"default", spath}
            };

            var previews = new List<string>()
            {
                spath1
            };

            return new UploadModel(guid, thumbnailPath, previews, source, ContentKind.Image);
        }

        #endregion
    }
}
