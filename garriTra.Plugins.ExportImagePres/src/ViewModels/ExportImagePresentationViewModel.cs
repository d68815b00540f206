/*
 * Turns the chosen slides into a new presentation in which every kept slide shows only a picture
 * of itself. The export command asks for a target file. It then renders each slide in Slides to a
 * PNG in a temporary folder, saves a copy of the active presentation, and strips that copy down to
 * the selected slides with empty masters, layouts and slides. Each remaining slide's background is
 * then filled with its PNG. Slide size and the open-Explorer option are read in
 * InitializeViewModel, and the option is written back in FinalizeViewModel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.ExportImagePres.Models;
using garriTra.Plugins.ExportImagePres.Properties;
using garriTra.Theme.Core.Controls.DialogWindows;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Extensions.Messages;
using garriTra.Theme.Extensions.Models;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace garriTra.Plugins.ExportImagePres.ViewModels
{
    /// <summary>
    /// 视图模型「导出图片演示」
    /// </summary>
    public class ExportImagePresentationViewModel : MetroFuncDialogModel
    {
        public ExportImagePresentationViewModel()
        {
            Header = Resources.RibbonButtonExportImagePresentation_Label;
        }
        public string DialogTitle => Theme.Extensions.Properties.Resources.SaveAsTo;
        public string DialogFilter => Helpers.Properties.Resources.PresentationFileFilter;

        private System.Collections.Generic.List<Microsoft.Office.Interop.PowerPoint.Slide> _slides;
        public System.Collections.Generic.List<Microsoft.Office.Interop.PowerPoint.Slide> Slides
        {
            get => _slides;
            set
            {
                // SetProperty returns true only when the list reference changes; the command then
                // re-runs CanExport, which needs a non-null, non-empty list.
                if (SetProperty(ref _slides, value))
                {
                    ExportCommand.RaiseCanExecuteChanged();
                }
            }
        }

        private bool _isOpenExploreAfterDone;
        /// <summary>导出完成后打开资源管理器</summary>
        public bool IsOpenExploreAfterDone
        {
            get => _isOpenExploreAfterDone;
            set => SetProperty(ref _isOpenExploreAfterDone, value);
        }

        private IMvxCommand _exportCommand;
        /// <summary>
        /// Created on first access and reused afterwards; runs ExportingPres whenever CanExport
        /// allows it.
        /// </summary>
        public IMvxCommand ExportCommand => _exportCommand ??
                                            (_exportCommand = new MvxAsyncCommand(ExportingPres, CanExport));

        /// <summary>
        /// 预初始化数据
        /// </summary>
        public async override Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            // Without an active presentation the slide size stays 0 and user settings are not
            // loaded. The point sizes are truncated to int, e.g. 540.5 becomes 540.
            if (ActivePresentation != null)
            {
                _presHeight = (int) ActivePresentation.PageSetup.SlideHeight;
                _presWidth = (int) ActivePresentation.PageSetup.SlideWidth;

                //从注册表或者配置文件读取配置
                LoadUserConfiguration();
            }
        }

        public override Task FinalizeViewModel()
        {
            //保存用户配置到注册表或配置文件
            SaveUserConfiguration();
            return base.FinalizeViewModel();
        }

        private async Task ExportingPres()
        {
            //选择导出的文件目录
            var app = Application.ActivePresentation;
            var name = app.Name;
            var path = app.Path;
            var nameWithoutExtension = Path.GetFileNameWithoutExtension(name);
            // For a presentation named Deck.pptx the resource format string is filled with Deck,
            // and the dialog starts in the presentation's own folder.
            var defaultFileName = string.Format(Resources.ExportImagePresentation_DefaultFileName,nameWithoutExtension);

            var dialog = new SaveFileDialog
            {
                Filter = DialogFilter,
                FilterIndex = 1,
                Title = DialogTitle,
                InitialDirectory = path,
                FileName = defaultFileName
            };

            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            // The path is kept in a field because ExportingPresentation, handed to Try with its
            // BusyIndicatorDialogController, takes no file argument; cancelling the dialog returns
            // earlier and exports nothing.
            _saveFileName = dialog.FileName;

            //开始导出
            await this.Try(ExportingPresentation,
                "fail to export image presentation");
        }

        private bool CanExport()
        {
            return Slides != null && Slides.Any();
        }

        private int _presHeight;//幻灯片高
        private int _presWidth;//幻灯片宽
        private string _saveFileName;//完成后输出的文件

        /// <summary>
        /// 导出幻灯片为图片
        /// </summary>
        private List<string> ExportPresSlidesAsImages(BusyIndicatorDialogController controller)
        {
            // Each run creates a new temporary folder, which ExportingPresentation deletes at the
            // end of a completed export.
            _tempDirectory = DirectoryHelper.CreateTempDirectory();

            var imageNamesDic = new List<string>();

            var slides = Slides.ToList();

            var slidesCount = slides.Count;
            for (var i = 0; i < slidesCount; i++)
            {
                // Returning null tells ExportingPresentation to stop before any copy of the
                // presentation is saved.
                if (controller.IsCanceled)
                {
                    return null;
                }

                var slide = slides[i];
                // The PNG is named by SlideID so the second phase can find the same slide in the
                // copy by parsing the name back, e.g. ID 257 gives 257.png.
                var imageFile = Path.Combine(_tempDirectory, $"{((_Slide)slide).SlideID}.png");
                // The export below renders at twice the slide size in points, so a 960 by 540
                // slide yields a 1920 by 1080 pixel image.
                imageNamesDic.Add(imageFile);

                ((_Slide)slide).Export(imageFile, "PNG", _presWidth * 2, _presHeight * 2);

                controller.SetMessage(Resources.ExportImagePresentation_NewImagePresentation);
                // Using 1.0 keeps the division in floating point; with 4 slides progress goes
                // 0.25, 0.5, 0.75, 1.0.
                controller.SetProgress((i + 1.0) / slidesCount);
            }

            return imageNamesDic;
        }

        private bool ExportPresentationAsImagePres(BusyIndicatorDialogController controller, List<string> imagesFiles)
        {
            var slides = Slides;
            // The name passes through FileHelper.HandleFileName before the active presentation is
            // saved there as an OpenXML copy; the image lookup below relies on that copy keeping
            // the original SlideIDs.
            _saveFileName = FileHelper.HandleFileName(_saveFileName);
            ((_Presentation)ActivePresentation)
                ?.SaveCopyAs(_saveFileName, PpSaveAsFileType.ppSaveAsOpenXMLPresentation, MsoTriState.msoFalse);

            Presentation imagePres = null;
            try
            {
                imagePres = Application.Presentations.Open(_saveFileName, MsoTriState.msoFalse, MsoTriState.msoFalse,
                    MsoTriState.msoFalse);

                // Every slide of the copy whose SlideID matches none of the selected Slides is
                // deleted, so only the chosen ones remain.
                var needDeleteSlides = imagePres.Slides.OfType<Slide>()
                    .Where(s => slides.All(slide => ((_Slide)slide).SlideID != ((_Slide)s).SlideID)).ToList();

                for (var i = needDeleteSlides.Count - 1; i >= 0; i--)
                {
                    ((_Slide)needDeleteSlides[i]).Delete();
                }

                //清空母版的内容
                foreach (var design in imagePres.Designs.OfType<Design>())
                {
                    // Shapes are cleared from every master and custom layout so nothing inherited
                    // from them appears over the pictures.
                    var master = design.SlideMaster;
                    SafeDeleteShapeRange(master.Shapes.Range());
                    foreach (var layout in master.CustomLayouts.OfType<CustomLayout>())
                    {
                        SafeDeleteShapeRange(layout.Shapes.Range());
                    }
                }

                foreach (var slide in imagePres.Slides.OfType<Slide>())
                {
                    // The slide stops inheriting the master background and master shapes, then
                    // loses its own shapes, leaving only the background that receives the picture.
                    slide.FollowMasterBackground = MsoTriState.msoFalse;
                    slide.DisplayMasterShapes = MsoTriState.msoFalse;

                    SafeDeleteShapeRange(slide.Shapes.Range());
                }

                //添加图片到对应的幻灯片
                var imageCount = imagesFiles.Count;
                for (var i = 0; i < imageCount; i++)
                {
                    // On cancel the loop stops early, and slides not yet reached get no picture.
                    if (controller.IsCanceled)
                    {
                        break;
                    }

                    var image = imagesFiles[i];
                    // Names that do not parse as an integer, and IDs not found in the copy, are
                    // skipped without advancing progress.
                    if (int.TryParse(Path.GetFileNameWithoutExtension(image), out var slideId))
                    {
                        var slide = imagePres.Slides.FindBySlideID(slideId);
                        if (slide != null)
                        {
                            var fillFormat = slide.Background.Fill;
                            fillFormat.Visible = MsoTriState.msoTrue;
                            // Filling the background with the PNG makes the picture cover the
                            // whole slide without adding any shape.
                            fillFormat.UserPicture(image);

                            controller.SetProgress((1.0 + i) / imageCount);
                        }
                    }
                }

                // Saved after a full run or a cancel, in whatever state it reached.
                imagePres.Save();
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Runs even after an error or cancel, so the copy is always closed.
                imagePres.TryClose();
            }

            // True when no step above failed; errors propagate to the caller instead.
            return true;
        }

        private static void SafeDeleteShapeRange(ShapeRange range)
        {
            // Any exception from Delete is swallowed, so one range that cannot be deleted does not
            // stop the export.
            try
            {
                range.Delete();
            }
            catch (Exception)
            {
                // ignored
            }
        }

        string _tempDirectory;

        private Task ExportingPresentation(BusyIndicatorDialogController controller)
        {
            controller.SetTitle(garriTra.Theme.Extensions.Properties.Resources.Exporting);
            controller.SetMessage(garriTra.Theme.Extensions.Properties.Resources.PleaseBePatient);
            controller.SetCancelable(true);

            //图片导出到临时文件夹
            var imageNamesDic = ExportPresSlidesAsImages(controller);
            if (imageNamesDic == null)
            {
                return Task.CompletedTask;
            }

            if (!ExportPresentationAsImagePres(controller, imageNamesDic))
            {
                return Task.CompletedTask;
            }

            //导出成功,打开资源管理
            if (IsOpenExploreAfterDone)
            {
                WindowsExplorerHelper.OpenFilePath(_saveFileName);
            }

            //删除临时目录的文件
            DirectoryHelper.DeleteDirectory(_tempDirectory);
            return Task.CompletedTask;
        }

        private void LoadUserConfiguration()
        {
            // The option is stored as JSON text in the ExportImagePresSetting user setting, whose
            // default value is an empty string.
            var settings = SettingsHelper.LoadJsonSetting<UserSettings>(Settings.Default,
                nameof(Settings.ExportImagePresSetting), false);
            IsOpenExploreAfterDone = settings.IsOpenExploreAfterDone;
        }

        private void SaveUserConfiguration()
        {
            SettingsHelper.SaveJsonSetting(Settings.Default, nameof(Settings.ExportImagePresSetting),
                new UserSettings(IsOpenExploreAfterDone), false);
        }
    }
}
