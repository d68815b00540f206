/*
 * Exports a copy of the active PowerPoint presentation as a locked or password-protected file.
 * Export asks for a target path and saves a copy through PowerPoint interop. If content lock is
 * checked, it then edits that copy with the Open XML SDK to add lock elements to each slide's
 * shapes. If password protection is checked, it reopens the copy through interop to set a
 * password. The two checkbox properties gate the export command. The "open Explorer when done"
 * choice is loaded from a JSON settings file during initialization and saved back during
 * finalization.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.ConstrainedExecution;
using System.Threading.Tasks;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Office2010.Drawing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Helpers.TextHelper;
using garriTra.Plugins.ExportReadonlyPres.Models;
using garriTra.Plugins.ExportReadonlyPres.Properties;
using garriTra.Themes.Core.Controls.DialogWindows;
using garriTra.Themes.Extensions.Helpers;
using garriTra.Themes.Extensions.Models;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.Commands;
using MvvmCross.Logging;
using Shape = DocumentFormat.OpenXml.Presentation.Shape;
using GroupShape = DocumentFormat.OpenXml.Presentation.GroupShape;
using ConnectionShape = DocumentFormat.OpenXml.Presentation.ConnectionShape;
using Picture = DocumentFormat.OpenXml.Presentation.Picture;
using ContentPart = DocumentFormat.OpenXml.Presentation.ContentPart;

namespace garriTra.Plugins.ExportReadonlyPres.ViewModels
{
    public class ExportReadonlyPresentationViewModel : MetroFuncDialogModel, IDataErrorInfo
    {
        #region 常量

        /// <summary>
        /// Lock templates are never attached to a slide directly: each target gets a deep copy made
        /// with CloneNode(true), because an Open XML element can belong to only one parent.
        /// </summary>
        private readonly ConnectionShapeLocks _connectionShapeLocks = new ConnectionShapeLocks
        {
            NoChangeAspect = new BooleanValue(true),
            NoEditPoints = new BooleanValue(true),
            NoAdjustHandles = new BooleanValue(true),
            NoMove = new BooleanValue(true),
            NoChangeShapeType = new BooleanValue(true),
            NoResize = new BooleanValue(true),
            NoGrouping = new BooleanValue(true),
            NoSelection = new BooleanValue(true),
            NoChangeArrowheads = new BooleanValue(true),
            NoRotation = new BooleanValue(true)
        };

        private readonly ContentPartLocks _contentPartLocks = new ContentPartLocks
        {
            NoRotation = new BooleanValue(true),
            NoMove = new BooleanValue(true),
            NoChangeArrowheads = new BooleanValue(true),
            NoEditPoints = new BooleanValue(true),
            NoAdjustHandles = new BooleanValue(true),
            NoSelection = new BooleanValue(true),
            NoGrouping = new BooleanValue(true),
            NoResize = new BooleanValue(true),
            NoChangeAspect = new BooleanValue(true),
            NoChangeShapeType = new BooleanValue(true)
        };

        /// <summary>
        /// Besides nested groups, this template is also applied to each slide's root shape tree.
        /// NoUngrouping appears only here.
        /// </summary>
        private readonly GroupShapeLocks _groupShapeLocks = new GroupShapeLocks
        {
            NoChangeAspect = new BooleanValue(true),
            NoRotation = new BooleanValue(true),
            NoMove = new BooleanValue(true),
            NoUngrouping = new BooleanValue(true),
            NoGrouping = new BooleanValue(true),
            NoResize = new BooleanValue(true),
            NoSelection = new BooleanValue(true)
        };

        /// <summary>
        /// Only the picture template includes NoCrop.
        /// </summary>
        private readonly PictureLocks _pictureLocks = new PictureLocks
        {
            NoCrop = new BooleanValue(true),
            NoRotation = new BooleanValue(true),
            NoResize = new BooleanValue(true),
            NoMove = new BooleanValue(true),
            NoEditPoints = new BooleanValue(true),
            NoAdjustHandles = new BooleanValue(true),
            NoChangeAspect = new BooleanValue(true),
            NoGrouping = new BooleanValue(true),
            NoSelection = new BooleanValue(true),
            NoChangeArrowheads = new BooleanValue(true),
            NoChangeShapeType = new BooleanValue(true)
        };

        /// <summary>
        /// Only the shape template sets NoTextEdit, so the text of ordinary shapes is locked as
        /// well as their geometry.
        /// </summary>
        private readonly ShapeLocks _shapeLocks = new ShapeLocks
        {
            NoGrouping = new BooleanValue(true),
            NoRotation = new BooleanValue(true),
            NoChangeAspect = new BooleanValue(true),
            NoChangeArrowheads = new BooleanValue(true),
            NoEditPoints = new BooleanValue(true),
            NoAdjustHandles = new BooleanValue(true),
            NoMove = new BooleanValue(true),
            NoResize = new BooleanValue(true),
            NoChangeShapeType = new BooleanValue(true),
            NoTextEdit = new BooleanValue(true),
            NoSelection = new BooleanValue(true)
        };

        #endregion

        #region 字段

        private IMvxCommand _exportCommand;

        private IMvxCommand _getNewPasswordCommand;

        /// <summary>
        /// The constructor assigns these backing fields directly, so no change or command
        /// notifications fire during construction.
        /// </summary>
        private bool _isContentLockChecked;

        private bool _isOpenExploreAfterDone;

        private bool _isPasswordProtectChecked;

        /// <summary>
        /// Replaced with a new random value whenever GetNewPasswordCommand runs.
        /// </summary>
        private string _password;

        #endregion

        #region 属性

        public bool IsPasswordProtectChecked
        {
            get => _isPasswordProtectChecked;
            set
            {
                // SetProperty returns false when the value is unchanged, so the commands are
                // re-queried only on a real change. ExportCommand then re-evaluates CanExport.
                if (!SetProperty(ref _isPasswordProtectChecked, value)) return;

                GetNewPasswordCommand.RaiseCanExecuteChanged();
                ExportCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsContentLockChecked
        {
            get => _isContentLockChecked;
            set
            {
                if (!SetProperty(ref _isContentLockChecked, value)) return;

                ExportCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Assigned once in the constructor from resources, with no change notification.
        /// </summary>
        public string Description { get; set; }

        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        public bool IsOpenExploreAfterDone
        {
            get => _isOpenExploreAfterDone;
            set => SetProperty(ref _isOpenExploreAfterDone, value);
        }

        /// <summary>
        /// Created lazily on first access, with CanExport as its can-execute predicate.
        /// </summary>
        public IMvxCommand ExportCommand =>
            _exportCommand ?? (_exportCommand = new MvxAsyncCommand(Export, CanExport));

        public IMvxCommand GetNewPasswordCommand =>
            _getNewPasswordCommand ?? (_getNewPasswordCommand = new MvxCommand(GetNewPassword));

        #endregion

        #region 构建函数

        /// <summary>
        /// Both export options start enabled. A 16-character password is generated up front, so
        /// Password is never empty when the dialog first shows.
        /// </summary>
        public ExportReadonlyPresentationViewModel()
        {
            _isContentLockChecked = true;
            _isPasswordProtectChecked = true;
            Description = Resources.ExportReadonlyPresentation_Description;
            GetNewPassword();
        }

        #endregion

        #region 重写方法

        /// <summary>
        /// Settings are read only after base initialization has completed.
        /// </summary>
        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            ReadSettings();
        }

        /// <summary>
        /// Settings are persisted before base finalization runs.
        /// </summary>
        public override Task FinalizeViewModel()
        {
            WriteSettings();

            return base.FinalizeViewModel();
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// Opens the already-saved copy read-write and without a window. It sets the open password
        /// and saves, so encryption is the final change made to the file.
        /// </summary>
        private void GeneratePresentation(string filePath)
        {
            var presentation = Application?.Presentations.Open(filePath, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);

            presentation.Password = Password;

            presentation.Save();

            presentation.Close();
        }

        /// <summary>
        /// The suggested name is the active presentation's name without its extension plus
        /// "_Readonly", e.g. "Deck.pptx" gives "Deck_Readonly". The dialog starts in that
        /// presentation's folder.
        /// </summary>
        private async Task Export()
        {
            var doc = Application?.ActivePresentation;

            var saveFilePath = doc?.Path;

            var filename = doc?.Name;

            var fileNameWithoutExt = $"{System.IO.Path.GetFileNameWithoutExtension(filename)}_Readonly";

            var sfd = new System.Windows.Forms.SaveFileDialog
            {
                RestoreDirectory = false,
                Filter = @"PowerPoint|*.pptx;*.ppt;*.pps;*.ppsx;*.potx;*.pot",
                FileName = fileNameWithoutExt,
                InitialDirectory = saveFilePath
            };

            var dialogResult = sfd.ShowDialog();

            // Cancelling the save dialog returns before any busy dialog is shown or any file is
            // written.
            if (dialogResult != System.Windows.Forms.DialogResult.OK) return;

            // The work runs through Try, which supplies the controller used below for the title,
            // progress and cancellation.
            await this.Try(controller =>
            {
                controller.SetMessage(string.Empty);

                controller.SetTitle("Generating Presentation...");

                var saveAsFilePath = sfd.FileName;

                // The copy is always written in the Open XML presentation format, whatever
                // extension was chosen. The lock step below depends on this, and the open
                // presentation itself is left untouched.
                doc?.SaveCopyAs(saveAsFilePath, PpSaveAsFileType.ppSaveAsOpenXMLPresentation, MsoTriState.msoTriStateMixed);

                // The content lock step runs before the password step: the Open XML SDK cannot
                // open the copy once the password has encrypted it. Both work on the saved copy.
                if (IsContentLockChecked)
                {
                    ApplyLockContent(saveAsFilePath, controller);
                }

                if (IsPasswordProtectChecked)
                {
                    GeneratePresentation(saveAsFilePath);
                }

                // Runs after the optional steps, so Explorer points at the finished file.
                if (IsOpenExploreAfterDone)
                {
                    WindowsExplorerHelper.OpenFilePath(saveAsFilePath);
                }

                // All steps above run synchronously, so a completed task is returned.
                return Task.CompletedTask;
            }, "Exporting...");
        }

        /// <summary>
        /// Export is possible only when at least one protection option is selected. With both
        /// unchecked, the command is disabled.
        /// </summary>
        private bool CanExport()
        {
            return IsContentLockChecked || IsPasswordProtectChecked;
        }

        /// <summary>
        /// Goes through the property setter so a bound password field updates.
        /// </summary>
        private void GetNewPassword()
        {
            Password = StringHelper.RandomString(16);
        }

        /// <summary>
        /// Walks the slides in SlideIdList order and resolves each slide part by its relationship
        /// id. Ids that do not resolve to a SlidePart are skipped, but they still count toward
        /// progress.
        /// </summary>
        private void ApplyLockContent(string filePath, BusyIndicatorDialogController controller)
        {
            controller.SetTitle("Applying Content Lock");
            controller.SetIndeterminate(true);

            using (var presentationDoc = PresentationDocument.Open(filePath, true))
            {
                var presentationPart = presentationDoc.PresentationPart;

                var slideIdList = presentationPart?.Presentation.SlideIdList?.OfType<SlideId>().ToList();

                // When there is no slide list, no slides are processed, but the presentation is
                // still saved and closed below.
                if (slideIdList != null)
                    for (var i = 0; i < slideIdList.Count; i++)
                    {
                        // Get the slide part from the relationship ID.
                        if (presentationPart?.GetPartById(slideIdList[i].RelationshipId?.Value) is SlidePart slide)
                        {
                            // The shape tree's own group properties are locked first, then every
                            // matching descendant.
                            var shapeTree = slide.Slide.CommonSlideData.ShapeTree;

                            shapeTree.NonVisualGroupShapeProperties.NonVisualGroupShapeDrawingProperties.GroupShapeLocks =
                                _groupShapeLocks.CloneNode(true) as GroupShapeLocks;

                            // Descendants reaches elements nested inside groups too. ToList
                            // snapshots the matches before their lock children are replaced.
                            shapeTree.Descendants<ConnectionShape>().ToList().ForEach(cs =>
                            {
                                cs.NonVisualConnectionShapeProperties.NonVisualConnectorShapeDrawingProperties.ConnectionShapeLocks =
                                    _connectionShapeLocks.CloneNode(true) as ConnectionShapeLocks;
                            });

                            shapeTree.Descendants<GroupShape>().ToList().ForEach(gs =>
                            {
                                gs.NonVisualGroupShapeProperties.NonVisualGroupShapeDrawingProperties.GroupShapeLocks =
                                    _groupShapeLocks.CloneNode(true) as GroupShapeLocks;
                            });

                            shapeTree.Descendants<ContentPart>().ToList().ForEach(cp =>
                            {
                                cp.NonVisualContentPartProperties.NonVisualInkContentPartProperties
                                    .ContentPartLocks =
                                    _contentPartLocks.CloneNode(true) as ContentPartLocks;
                            });

                            shapeTree.Descendants<Picture>().ToList().ForEach(pic =>
                            {
                                pic.NonVisualPictureProperties.NonVisualPictureDrawingProperties
                                    .PictureLocks =
                                    _pictureLocks.CloneNode(true) as PictureLocks;
                            });

                            shapeTree.Descendants<Shape>().ToList().ForEach(sd =>
                            {
                                sd.NonVisualShapeProperties.NonVisualShapeDrawingProperties
                                    .ShapeLocks =
                                    _shapeLocks.CloneNode(true) as ShapeLocks;
                            });
                        }

                        // Cancellation is checked after each slide. Returning here leaves the
                        // using block before the explicit Save and Close below.
                        if (controller.IsCanceled)
                            return;

                        // Adding 1.0 forces floating-point division. With 4 slides, progress reads
                        // 0.25 after the first slide and 1.0 after the last.
                        controller.SetProgress((i + 1.0) / slideIdList.Count);
                    }

                // Writes the presentation part before the document is closed and disposed.
                presentationPart?.Presentation.Save();

                presentationDoc.Close();
            }
        }

        #endregion

        #region Read/Write Settings

        private void ReadSettings()
        {
            // Settings are stored under the key
            // "ExportReadonlyPresentationViewModel.UserSettings". If none are found, the default
            // UserSettings(false) leaves the Explorer option off.
            var settings = SettingsHelper.GetJsonValue<UserSettings>(PluginConstants.ExportReadonlyPlugin_SettingsFile,
                $"{nameof(ExportReadonlyPresentationViewModel)}.{nameof(UserSettings)}") ?? new UserSettings(false);

            IsOpenExploreAfterDone = settings.IsOpenExploreAfterDone;
        }

        private void WriteSettings()
        {
            // Only the Explorer option is persisted. The checkbox states and the password are not
            // saved.
            SettingsHelper.SetJsonValue(PluginConstants.ExportReadonlyPlugin_SettingsFile, $"{nameof(ExportReadonlyPresentationViewModel)}.{nameof(UserSettings)}", new UserSettings(IsOpenExploreAfterDone));
        }

        #endregion

        #region Validations

        /// <summary>
        /// IDataErrorInfo lookup. A message is returned only when the name equals the settings key
        /// string. Every property name yields null, so no bound field shows an error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName ==
                    $"{nameof(ExportReadonlyPresentationViewModel)}.{nameof(UserSettings)}")
                    return Resources.ExportReadonlyPresentation_SelectExportPage;

                return null;
            }
        }

        /// <summary>
        /// There is never an object-level error.
        /// </summary>
        public string Error => null;

        #endregion
    }

}
