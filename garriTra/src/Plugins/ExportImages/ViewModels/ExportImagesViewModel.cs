/*
 * Drives a dialog that exports PowerPoint slides as image files. InitializeViewModel restores the
 * saved width and open-folder choice and reads the slide aspect ratio. Setting Slides enables
 * ExportCommand, which runs LoadSlidesProcess through a busy dialog. That process asks for a
 * target file and writes one image per included slide, at the chosen width and a height that keeps
 * the slide's aspect ratio. It reports progress, checks for cancel between slides, and writes the
 * settings back to JSON only after the loop finishes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using MvvmCross.Commands;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.ExportImages.Models;
using garriTra.Themes.Core.Controls.DialogWindows;
using garriTra.Themes.Extensions.Helpers;
using garriTra.Themes.Extensions.Models;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.ExportImages.ViewModels
{
    public class ExportImagesViewModel : MetroFuncDialogModel
    {
        #region [  Constructor  ]

        public ExportImagesViewModel()
        {
            // Sets the width range the view offers: 100 to 5000 px in 1 px steps, shown through
            // the format string as, for example, "1920 px".
            ImageWidthMinimum = 100D;
            ImageWidthMaximum = 5000D;
            ImageWidthInterval = 1D;
            ImageWidthStringFormat = "{0} px";
            Title = "Export Images";
        }

        #endregion



        #region [  Fields  ]

        private IMvxCommand _exportCommand;



        /// <summary>
        /// Empty after a single-slide export; otherwise holds the folder created for a multi-slide
        /// export, which is read later to open that folder in Explorer.
        /// </summary>
        private string _tempFolderPath;

        /// <summary>
        /// Slide width divided by slide height, set in InitializeViewModel; stays 0 when no
        /// presentation was active at initialization.
        /// </summary>
        private double _slideUIPxToPPRatio;

        private int _imageWidth;
        private bool _includeHiddenSlides;
        private bool _isOpenExploreAfterDone;

        private List<Slide> _slides;

        #endregion



        #region [  Properties  ]

        /// <summary>
        /// 图片 宽度
        /// </summary>
        public int ImageWidth
        {
            get { return _imageWidth; }
            set { SetProperty(ref _imageWidth, value); }
        }

        /// <summary>
        /// 导出后，打开输出目录
        /// </summary>
        public bool IsOpenExploreAfterDone
        {
            get { return _isOpenExploreAfterDone; }
            set { SetProperty(ref _isOpenExploreAfterDone, value); }
        }

        /// <summary>
        /// 图片 宽度 最小值
        /// </summary>
        public double ImageWidthMinimum { get; }

        /// <summary>
        /// 图片 宽度 最大值
        /// </summary>
        public double ImageWidthMaximum { get; }

        /// <summary>
        /// 图片 宽度 增量
        /// </summary>
        public double ImageWidthInterval { get; }

        /// <summary>
        /// 图片 宽度 文本格式
        /// </summary>
        public string ImageWidthStringFormat { get; }

        /// <summary>
        /// 包含隐藏幻灯片
        /// </summary>
        public bool IncludeHiddenSlides
        {
            get
            {
                return _includeHiddenSlides;
            }
            set
            {
                SetProperty(ref _includeHiddenSlides, value);
            }
        }

        /// <summary>
        /// 要导出的幻灯片
        /// </summary>
        public List<Slide> Slides
        {
            get { return _slides; }
            set
            {
                // Only an actual change raises CanExecuteChanged, so the export button re-checks
                // whether the list is non-null and non-empty.
                if (SetProperty(ref _slides, value))
                {
                    ExportCommand.RaiseCanExecuteChanged();
                }
            }
        }


        /// <summary>
        /// 导出命令
        /// </summary>
        public IMvxCommand ExportCommand
        {
            get
            {
                // Created once on first access and reused after that; the async command wires
                // ExportCanExecute in as its guard.
                return _exportCommand ?? (_exportCommand =
                           new MvxAsyncCommand(ExportCommandExecute, ExportCanExecute));
            }
        }

        #endregion



        #region [  Override  ]

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            // Settings load before the presentation check, so width and the open-folder flag are
            // restored even without an active presentation.
            LoadUserSettings();

            if (ActivePresentation == null)
                return;

            //根据像素比例，强制等比例缩放
            _slideUIPxToPPRatio = ActivePresentation.PageSetup.SlideWidth / ActivePresentation.PageSetup.SlideHeight;
        }
        #endregion



        #region [  Command Methods  ]

        /// <summary>
        /// 导出命令执行
        /// </summary>
        private async Task ExportCommandExecute()
        {
            //显示 忙碌状态提示框
            await this.Try(LoadSlidesProcess, "Exporting");

        }

        #endregion



        #region [  Command CanExecute Methods  ]

        private bool ExportCanExecute()
        {
            // Hidden-slide filtering is not applied here, so a list made only of hidden slides
            // still enables export.
            return Slides != null && Slides.Any();
        }

        #endregion



        #region [  Methods  ]


        /// <summary>
        /// 保存用户设置
        /// </summary>
        private void SaveSettings()
        {
            var userSettings = new UserSettings(ImageWidth, IsOpenExploreAfterDone);
            // Writes the width and open-folder flag under the Plugins settings group, in the
            // per-user ExportImages.json file.
            SettingsHelper.SetJsonValue("Plugins", @"users\ExportImages.json", userSettings);
        }


        /// <summary>
        /// 载入用户设置
        /// </summary>
        private void LoadUserSettings()
        {
            // When the lookup yields null, a default UserSettings supplies the values.
            var settings = SettingsHelper.GetJsonValue<UserSettings>("Plugins", @"users\ExportImages.json") ?? new UserSettings();
            ImageWidth = settings.ImageWidth;
            IsOpenExploreAfterDone = settings.IsOpenExploreAfterDone;
        }

        #endregion


        #region [  Busy Indicator Process Methods  ]
        /// <summary>
        /// 加载幻灯片进度
        /// </summary>
        private async Task LoadSlidesProcess(BusyIndicatorDialogController controller)
        {
            controller.SetTitle("Export Images");
            controller.SetMessage("Loading");
            // Counts every slide in Slides before the hidden filter; this count, not the filtered
            // one, decides between single-file and folder output below.
            var slidesCount = Slides.Count;

            // Filtered into a local list, so the chosen slides, hidden ones included, stay for a
            // later export or a cancelled dialog.
            var includedSlides = _slides.Where(IsSlideIncluded).ToList();


            // FilterIndex is 1-based, so 2 preselects PNG; the suggested name is the presentation
            // name without extension, in the presentation's folder.
            var saveFileDialog = new SaveFileDialog
            {
                RestoreDirectory = true,
                FilterIndex = 2,
                Filter =
                    $@"JPG Images (.jpg) | *.jpg| PNG Images (.png) | *.png| Bitmap (.bmp) | *.bmp| GIF Images (.gif) | *.gif| Tagged Image File Format (.tif) | *.tif",
                FileName = Path.GetFileNameWithoutExtension(ActivePresentation?.Name),
                InitialDirectory = ActivePresentation?.Path
            };


            // Closing the dialog without OK returns before any export and before settings are
            // saved.
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
                return;

            var outputFile = saveFileDialog.FileName;
            var directoryName = Path.GetDirectoryName(outputFile);
            var fileNameWithoutExt = Path.GetFileNameWithoutExtension(outputFile);
            var fileExtension = Path.GetExtension(outputFile);
            // Turns the chosen extension into the filter name passed to Slide.Export; for example
            // ".png" gives "png".
            var filterName = fileExtension?.Split('.').Last();

            controller.SetIndeterminate(true);

            string folderPath;
            string fileName;

            //设置图片导出 路径 名称 格式；宽度；缩放比例
            if (slidesCount == 1)
            {
                // 导出到目录 
                _tempFolderPath = string.Empty;
                // With one slide, the image is written to exactly the path chosen in the dialog.
                folderPath = directoryName;
                fileName = fileNameWithoutExt;
            }
            else
            {
                // 导出到目录 目录名称为 导出文件名
                _tempFolderPath = Path.Combine(directoryName ?? string.Empty, fileNameWithoutExt);
                // With several slides, the chosen name becomes a subfolder beside it; for example
                // deck.png yields a folder named deck. CreateDirectory does nothing if the folder
                // already exists.
                Directory.CreateDirectory(_tempFolderPath);
                folderPath = _tempFolderPath;
                // An empty fileName switches the loop to naming each image by slide index.
                fileName = string.Empty;
            }



            //导出
            var slides = includedSlides;

            var count = slides.Count;
            var imageWidth = ImageWidth;
            // Worked example: a 960 by 540 slide gives a ratio of about 1.778, so a width of 1920
            // gives a height of round(1920 / 1.778) = 1080.
            var imageHeight = (int)Math.Round(imageWidth / _slideUIPxToPPRatio);


            for (int i = 0; i < count; i++)
            {
                // Cancel is checked before each slide; images already written remain, and settings
                // are not saved.
                if (controller.IsCanceled)
                    return;

                // In folder mode, files are named by the slide's SlideIndex (for example 3.png),
                // so numbers skip wherever hidden slides were left out.
                var eachSlide = slides[i];
                // 生成 幻灯片图片导出的路径和名称
                string eachFileName = string.IsNullOrEmpty(fileName) ?
                    $"{eachSlide.SlideIndex}{fileExtension}" :
                    fileName + fileExtension;
                string eachFilePath = Path.Combine(folderPath ?? string.Empty, eachFileName);

                //导出图片
                eachSlide.Export(eachFilePath, filterName, imageWidth, imageHeight);


                //进度
                controller.SetProgress((i + 1d) / count);

                // Awaiting a short delay yields after each slide, so the busy dialog can redraw
                // progress and accept a cancel.
                await Task.Delay(1);
            }



            if (IsOpenExploreAfterDone)
            {
                // Uses the same slidesCount test as the path setup, so it opens the file or the
                // folder that was actually written.
                if (slidesCount == 1)
                    WindowsExplorerHelper.OpenFilePath(outputFile);
                else
                    WindowsExplorerHelper.OpenFolderPath(_tempFolderPath);
            }

            // Reached only when every included slide has been exported.
            SaveSettings();
        }

        private bool IsSlideIncluded(Slide slide)
        {
            // A slide counts as hidden when its transition's Hidden is anything but msoFalse; with
            // the flag set, every slide is included.
            return _includeHiddenSlides || slide.SlideShowTransition.Hidden == MsoTriState.msoFalse;
        }

        #endregion
    }
}
