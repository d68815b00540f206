/*
 * Drives the export dialog. The export command asks for a target path and saves an OpenXML copy of
 * the active presentation there. Depending on the options, it then reopens the copy in PowerPoint
 * to set a write password and edits its slide XML to lock every element. The command can run only
 * while at least one of those two options is checked. A random 16-character password is generated
 * on construction and again whenever the password option toggles, and the open-folder choice is
 * loaded and saved as a JSON setting.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Office2010.Drawing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.RandomHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.ExportReadonlyPres.Models;
using garriTra.Theme.Core.Controls.DialogWindows;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Extensions.Models;
using garriTra.Theme.Extensions.Properties;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PPiXml = DocumentFormat.OpenXml.Presentation;
using PPiO = Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.ExportReadonlyPres.ViewModels
{
    public class ExportReadonlyPresentationViewModel : MetroFuncDialogModel, IDataErrorInfo
    {
        private IMvxCommand _exportCommand;
        /// <summary>
        /// Lock templates, one per kind of slide element, with every flag they declare set to true.
        /// SetContentLock attaches deep clones rather than these instances, because one OpenXML
        /// element can sit under only one parent and each element needs its own copy.
        /// </summary>
        private readonly ConnectionShapeLocks _lock1 = new ConnectionShapeLocks(){NoChangeAspect = new BooleanValue{Value = true},NoAdjustHandles = new BooleanValue{Value = true},NoChangeArrowheads = new BooleanValue{Value = true},NoEditPoints = new BooleanValue{ Value = true},NoChangeShapeType = new BooleanValue{Value = true},NoGrouping = new BooleanValue{Value = true},NoMove = new BooleanValue{Value = true},NoResize = new BooleanValue{Value = true},NoRotation = new BooleanValue{Value = true},NoSelection = new BooleanValue{Value = true}};
        private readonly ContentPartLocks _lock2 = new ContentPartLocks(){NoGrouping = new BooleanValue{Value = true},NoMove = new BooleanValue{Value = true},NoChangeAspect = new BooleanValue{Value = true},NoResize = new BooleanValue{Value = true},NoRotation = new BooleanValue{Value = true},NoSelection = new BooleanValue{Value = true},NoAdjustHandles = new BooleanValue{Value = true},NoChangeArrowheads = new BooleanValue{Value = true},NoChangeShapeType = new BooleanValue{Value = true},NoEditPoints = new BooleanValue{Value = true}};
        /// <summary>
        /// Group locks add NoUngrouping and leave out the handle, arrowhead, shape-type and
        /// edit-point flags that the other templates set.
        /// </summary>
        private readonly GroupShapeLocks _lock3 = new GroupShapeLocks(){NoGrouping = new BooleanValue{Value = true},NoMove = new BooleanValue{Value = true},NoChangeAspect = new BooleanValue{Value = true},NoResize = new BooleanValue{Value = true},NoRotation = new BooleanValue{Value = true},NoSelection = new BooleanValue{Value = true},NoUngrouping = new BooleanValue{Value = true}};
        /// <summary>
        /// Pictures additionally get NoCrop, and plain shapes below additionally get NoTextEdit.
        /// </summary>
        private readonly PictureLocks _lock4 = new PictureLocks(){NoGrouping = new BooleanValue{Value = true},NoMove = new BooleanValue{Value = true},NoChangeAspect = new BooleanValue{Value = true},NoResize = new BooleanValue{Value = true},NoRotation = new BooleanValue{Value = true},NoSelection = new BooleanValue{Value = true},NoAdjustHandles = new BooleanValue{Value = true},NoChangeArrowheads = new BooleanValue{Value = true},NoChangeShapeType = new BooleanValue{Value = true},NoEditPoints = new BooleanValue{Value = true},NoCrop = new BooleanValue{Value = true}};
        private readonly ShapeLocks _lock5 = new ShapeLocks(){NoGrouping = new BooleanValue{Value = true},NoMove = new BooleanValue{Value = true},NoChangeAspect = new BooleanValue{Value = true},NoResize = new BooleanValue{Value = true},NoRotation = new BooleanValue{Value = true},NoSelection = new BooleanValue{Value = true},NoAdjustHandles = new BooleanValue{Value = true},NoChangeArrowheads = new BooleanValue{Value = true},NoChangeShapeType = new BooleanValue{Value = true},NoEditPoints = new BooleanValue{Value = true},NoTextEdit = new BooleanValue{Value = true}};
        /// <summary>
        /// Both protection options start checked, so the export command is enabled as soon as the
        /// dialog opens.
        /// </summary>
        private bool _isContentLockChecked = true;
        private IMvxCommand _getNewPasswordCommand;
        private bool _openExploreWhenDone = false;
        private bool _isPasswordProtectChecked = true;
        private string _password;

        public ExportReadonlyPresentationViewModel()
        {
            Header = Properties.Resources.RibbonButtonExportReadonlyPresentation_Label;
            // Fills Password at once so the field shows a generated value when the dialog first
            // appears.
            GetNewPassword();
        }

        public bool IsPasswordProtectChecked
        {
            get { return _isPasswordProtectChecked; }
            set
            {
                // SetProperty returns false when the value did not change, so regeneration and the
                // command refresh only happen on a real toggle.
                if (!SetProperty(ref _isPasswordProtectChecked, value))
                {
                    return;
                }
                // Either direction of the toggle produces a fresh password, so unchecking and
                // rechecking discards the previous one.
                GetNewPasswordCommand.Execute();
                // The export command's can-execute test reads this flag, so bound controls must
                // re-query it.
                ExportCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsContentLockChecked
        {
            get { return _isContentLockChecked; }
            set
            {
                if (!SetProperty(ref _isContentLockChecked, value))
                {
                    return;
                }
                ExportCommand.RaiseCanExecuteChanged();
            }
        }

        public string Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value); }
        }

        public bool IsOpenExploreAfterDone
        {
            get { return _openExploreWhenDone; }
            set { SetProperty(ref _openExploreWhenDone, value); }
        }

        /// <summary>
        /// Created lazily on first access and then reused. It is enabled only while at least one
        /// protection option is checked, and the trailing false passed to MvxAsyncCommand keeps a
        /// second execution from overlapping a running one.
        /// </summary>
        public IMvxCommand ExportCommand => _exportCommand ?? (_exportCommand = new MvxAsyncCommand(async () =>
                                               {
                                                   var app = Application;
                                                   var ppt = app.ActivePresentation;
                                                   var initialDiretory = ppt.Path;
                                                   var initialFileName = System.IO.Path.GetFileNameWithoutExtension(ppt.Name);
                                                   var formatString = Properties.Resources.ExportReadonlyPresentation_DefaultFileName;
                                                   // The format string receives the source name without
                                                   // its extension; for a presentation named Deck.pptx
                                                   // it receives Deck.
                                                   var fileName = string.Format(formatString, initialFileName);

                                                   var saveFileDialog = new System.Windows.Forms.SaveFileDialog()
                                                   {
                                                       Filter = Properties.Resources.ExportReadonlyPresentation_Filter,
                                                       Title = Theme.Extensions.Properties.Resources.SaveAsTo,
                                                       FileName = fileName,
                                                       InitialDirectory = initialDiretory
                                                   };

                                                   // Cancelling the dialog ends the command before
                                                   // anything is written.
                                                   if (saveFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                                                   {
                                                       return;
                                                   }

                                                   // Try receives a busy-indicator controller and a
                                                   // failure message; the work inside runs
                                                   // synchronously and hands back a completed task.
                                                   await this.Try(controller =>
                                                   {
                                                       controller.SetTitle(String.Empty);
                                                       controller.SetMessage(Theme.Extensions.Properties.Resources.PleaseBePatient);

                                                       var filePath = FileHelper.HandleFileName(saveFileDialog.FileName);
                                                       // SaveCopyAs writes an OpenXML copy while the open
                                                       // presentation stays attached to its own file. Each
                                                       // later step edits this copy in place, the password
                                                       // first and then the content locks.
                                                       ppt.SaveCopyAs(filePath, PPiO.PpSaveAsFileType.ppSaveAsOpenXMLPresentation);

                                                       if (IsPasswordProtectChecked)
                                                       {
                                                           SetProtectPassword(filePath);
                                                       }

                                                       if (IsContentLockChecked)
                                                       {
                                                           SetContentLock(filePath,controller);
                                                       }

                                                       if (IsOpenExploreAfterDone)
                                                       {
                                                           // Runs after both edits, so the opened location
                                                           // shows the finished file; it also runs when the
                                                           // content lock was cancelled.
                                                           WindowsExplorerHelper.OpenFilePath(filePath);
                                                       }

                                                       return Task.CompletedTask;
                                                   },"fail to export readonly presentation.");
                                               }, () => IsContentLockChecked || IsPasswordProtectChecked, false));

        public IMvxCommand GetNewPasswordCommand => _getNewPasswordCommand ?? (_getNewPasswordCommand = new MvxCommand(GetNewPassword));

        private void GetNewPassword()
        {
            // Each call replaces Password with a new 16-character random string, and the setter's
            // change notification refreshes the bound field.
            Password = RandomStringHelper.RandomString(16);
        }

        /// <summary>
        /// For Password this returns the remember-password reminder whatever the value is, so the
        /// bound field keeps showing it as a validation message. Every other property returns null,
        /// meaning no error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "Password")
                {
                    return Properties.Resources.ExportReadonlyPresentation_WarnRememberPassword;
                }
                return null;
            }
        }

        public string Error { get; }



        /// <summary>
        /// Reopens the saved copy in PowerPoint as editable, under its own name and without a
        /// window. It sets WritePassword so that changes can be saved only with the password, then
        /// saves and closes the copy.
        /// </summary>
        private void SetProtectPassword(string savedPath)
        {
            var app = Application;
            var ppt = app.Presentations.Open(savedPath, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse);
            ppt.WritePassword = Password;
            ppt.Save();
            ppt.Close();
        }

        /// <summary>
        /// Restores only the open-folder choice, from the setting key that FinalizeViewModel writes
        /// to.
        /// </summary>
        public async override Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            var settings = SettingsHelper.LoadJsonSetting<UserSettings>(Properties.Settings.Default, "ExportReadonlyPresentationSetting", false, null);
            IsOpenExploreAfterDone = settings.IsOpenExploreAfterDone;
        }

        /// <summary>
        /// Persists only the open-folder choice; the password and both protection options return to
        /// their defaults each time the dialog is created.
        /// </summary>
        public override Task FinalizeViewModel()
        {
            var settings = new UserSettings(IsOpenExploreAfterDone);
            SettingsHelper.SaveJsonSetting<UserSettings>(Properties.Settings.Default, "ExportReadonlyPresentationSetting", settings,false);
            return base.FinalizeViewModel();
        }

        /// <summary>
        /// Edits the saved copy's XML with the OpenXML SDK and stamps lock flags onto each element
        /// of every slide, reporting progress as it goes. Only this stage makes the busy dialog
        /// cancelable.
        /// </summary>
        private void SetContentLock(string savedPath,BusyIndicatorDialogController controller)
        {
            controller.SetMessage(Theme.Extensions.Properties.Resources.Exporting);
            controller.SetCancelable(true);
            using (var document = PresentationDocument.Open(savedPath, true))
            {
                var presentationPart = document.PresentationPart;
                var presentation = presentationPart.Presentation;
                // Slides are visited in presentation order; the list is materialized so its count
                // can drive the progress fraction.
                var slideIdList = presentation.SlideIdList.OfType<PPiXml.SlideId>().ToList();
                for (var i = 0; i < slideIdList.Count; i++)
                {
                    // The slide entry's relationship id locates its part. An id that resolves to
                    // anything other than a SlidePart is skipped, but it still advances progress.
                    if (presentationPart.GetPartById(slideIdList[i].RelationshipId?.Value) is SlidePart slidePart)
                    {
                        var shapeTree = slidePart.Slide.CommonSlideData.ShapeTree;

                        // The slide's root shape tree gets group locks too, in addition to the
                        // nested groups handled below.
                        shapeTree.NonVisualGroupShapeProperties.NonVisualGroupShapeDrawingProperties.GroupShapeLocks = _lock3.CloneNode(true) as GroupShapeLocks;

                        // Descendants walks the whole tree, so elements inside groups are locked
                        // too; each assignment replaces any lock element already present.
                        foreach (var shape in shapeTree.Descendants<PPiXml.ConnectionShape>())
                        {
                            shape.NonVisualConnectionShapeProperties.NonVisualConnectorShapeDrawingProperties.ConnectionShapeLocks = _lock1.CloneNode(true) as ConnectionShapeLocks;
                        }

                        foreach (var shape in shapeTree.Descendants<PPiXml.GroupShape>())
                        {
                            shape.NonVisualGroupShapeProperties.NonVisualGroupShapeDrawingProperties.GroupShapeLocks = _lock3.CloneNode(true) as GroupShapeLocks;
                        }

                        foreach (var shape in shapeTree.Descendants<PPiXml.ContentPart>())
                        {
                            shape.NonVisualContentPartProperties.NonVisualInkContentPartProperties.ContentPartLocks = _lock2.CloneNode(true) as ContentPartLocks;
                        }

                        foreach (var shape in shapeTree.Descendants<PPiXml.Picture>())
                        {
                            shape.NonVisualPictureProperties.NonVisualPictureDrawingProperties.PictureLocks = _lock4.CloneNode(true) as PictureLocks;
                        }

                        foreach (var shape in shapeTree.Descendants<PPiXml.Shape>())
                        {
                            shape.NonVisualShapeProperties.NonVisualShapeDrawingProperties.ShapeLocks = _lock5.CloneNode(true) as ShapeLocks;
                        }
                    }
                    // Checked once per slide, so a cancel request takes effect after the current
                    // slide; returning here skips the explicit Save and Close below.
                    if (controller.IsCanceled)
                    {
                        return;
                    }
                    // Adding 1d forces floating-point division. After the third of twelve slides
                    // (i = 2), progress is 3 / 12 = 0.25, where integer division would give 0.
                    controller.SetProgress((i + 1d) / slideIdList.Count);
                }
                presentation.Save();
                document.Close();
            }
        }
    }
}
