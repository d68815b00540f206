/*
 * Exports a copy of the active PowerPoint presentation to a file the user picks, then protects
 * that copy in up to two passes. ExecuteExportCommand shows a save dialog and runs the work inside
 * a progress dialog. It first saves a .pptx copy, then optionally sets a write password through
 * PowerPoint interop (SaveAsReadonlyBasic), then optionally rewrites the package with the Open XML
 * SDK to add lock elements to every slide's shapes (SaveAsReadonlyCore). The interop pass closes
 * the file before the Open XML pass opens it. The five lock templates built in the constructor are
 * shared by every export and cloned onto each element.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Office2010.Drawing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using GalaSoft.MvvmLight.Command;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.RandomHelper;
using garriTra.Plugins.Security.Views;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using ConnectionShape = DocumentFormat.OpenXml.Presentation.ConnectionShape;
using ContentPart = DocumentFormat.OpenXml.Presentation.ContentPart;
using GroupShape = DocumentFormat.OpenXml.Presentation.GroupShape;
using GroupShapeType = DocumentFormat.OpenXml.Presentation.GroupShapeType;
using Picture = DocumentFormat.OpenXml.Presentation.Picture;
using Shape = DocumentFormat.OpenXml.Presentation.Shape;
using ConnectionShapeLocks = DocumentFormat.OpenXml.Drawing.ConnectionShapeLocks;
using GroupShapeLocks = DocumentFormat.OpenXml.Drawing.GroupShapeLocks;
using PictureLocks = DocumentFormat.OpenXml.Drawing.PictureLocks;
using ShapeLocks = DocumentFormat.OpenXml.Drawing.ShapeLocks;
using ContentPartLocks = DocumentFormat.OpenXml.Office2010.Drawing.ContentPartLocks;
using Resources = garriTra.Plugins.Security.Properties.Resources;

namespace garriTra.Plugins.Security.ViewModels.Lock.ExportReadonlyPresentation
{
    /// <summary>
    /// Locked presentations 
    /// http://www.msofficeforums.com/powerpoint/29549-disable-right-click-rename-ppt.html
    /// </summary>
    public partial class ExportReadonlyPresentationViewModel : MetroFuncWindowModel, IDataErrorInfo
    {
        #region ctor

        /// <summary>
        /// Parameterless form for callers that have no dialog coordinator; it forwards null to the
        /// main constructor.
        /// </summary>
        public ExportReadonlyPresentationViewModel()
            : this(null)
        {
        }

        public ExportReadonlyPresentationViewModel(IDialogCoordinator dialogCoordinator = null)
            : base(dialogCoordinator)
        {
            // Each lock object is a template that is never attached to a document.
            // SaveAsReadonlyCore attaches a deep clone of it to each element, because an Open XML
            // element that already has a parent cannot be appended to another.
            _connectionShapeLocks = new ConnectionShapeLocks
            {
                NoChangeAspect = true,
                NoAdjustHandles = true,
                NoChangeArrowheads = true,
                NoEditPoints = true,
                NoChangeShapeType = true,
                NoGrouping = true,
                NoMove = true,
                NoResize = true,
                NoRotation = true,
                NoSelection = true
            };

            _contentPartLocks = new ContentPartLocks
            {
                NoGrouping = true,
                NoMove = true,
                NoChangeAspect = true,
                NoResize = true,
                NoRotation = true,
                NoSelection = true,
                NoAdjustHandles = true,
                NoChangeArrowheads = true,
                NoChangeShapeType = true,
                NoEditPoints = true
            };

            // Group locks add NoUngrouping and carry no text or edit-point flags. This template is
            // used both for the slide's root shape tree and for nested groups.
            _groupShapeLocks = new GroupShapeLocks
            {
                NoGrouping = true,
                NoMove = true,
                NoChangeAspect = true,
                NoResize = true,
                NoRotation = true,
                NoSelection = true,
                NoUngrouping = true,
            };

            // Picture locks are the only set here with NoCrop.
            _pictureLocks = new PictureLocks
            {
                NoGrouping = true,
                NoMove = true,
                NoChangeAspect = true,
                NoResize = true,
                NoRotation = true,
                NoSelection = true,
                NoAdjustHandles = true,
                NoChangeArrowheads = true,
                NoChangeShapeType = true,
                NoEditPoints = true,
                NoCrop = true,
            };

            // Shape locks are the only set here with NoTextEdit, which keeps text boxes and
            // placeholders from being edited.
            _shapeLocks = new ShapeLocks
            {
                NoGrouping = true,
                NoMove = true,
                NoChangeAspect = true,
                NoResize = true,
                NoRotation = true,
                NoSelection = true,
                NoAdjustHandles = true,
                NoChangeArrowheads = true,
                NoChangeShapeType = true,
                NoEditPoints = true,
                NoTextEdit = true,
            };

            // Both options start enabled, so ExportCommand can execute as soon as the window
            // opens.
            _isContentLockChecked = true;
            _isPasswordProtectChecked = true;

            Header = Resources.RibbonButtonExportReadonlyPresentation_Label;
            ContentType = typeof(ExportReadonlyPresentationView);
            // Fills Password before the view binds to it, so the user always sees a generated
            // value.
            ExecuteGetNewPasswordCommand();
        }

        #endregion

        #region Public Properties

        public bool IsPasswordProtectChecked
        {
            get { return _isPasswordProtectChecked; }
            set
            {
                // Set returns true only when the value actually changes. Each real toggle, on or
                // off, replaces the password with a fresh random one and re-evaluates whether
                // export is allowed.
                if (Set(() => IsPasswordProtectChecked, ref _isPasswordProtectChecked, value))
                {
                    GetNewPasswordCommand.Execute(null);
                    ExportCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Changing the lock option only affects whether ExportCommand can run; the lock pass
        /// itself reads this flag at export time.
        /// </summary>
        public bool IsContentLockChecked
        {
            get { return _isContentLockChecked; }
            set
            {
                if (Set(() => IsContentLockChecked, ref _isContentLockChecked, value))
                    ExportCommand.RaiseCanExecuteChanged();
            }
        }

        public string Password
        {
            get { return _password; }
            set { Set(() => Password, ref _password, value); }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Created lazily and cached, so later RaiseCanExecuteChanged calls reach the same instance
        /// the view is bound to.
        /// </summary>
        public RelayCommand ExportCommand
        {
            get
            {
                return _exportCommand
                    ?? (_exportCommand = new RelayCommand(
                        ExecuteExportCommand, CanExecuteExportCommand));
            }
        }

        public RelayCommand GetNewPasswordCommand
        {
            get
            {
                return _getNewPasswordCommand
                    ?? (_getNewPasswordCommand = new RelayCommand(
                        ExecuteGetNewPasswordCommand));
            }
        }

        #endregion

        #region IDataErrorInfo

        /// <summary>
        /// For Password this returns the remember-password warning whatever the value is, so any
        /// binding that validates Password always receives the message. Every other column returns
        /// null.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "Password")
                {
                    return Resources.ExportReadonlyPresentation_WarnRememberPassword;
                }
                return null;
            }
        }

        /// <summary>
        /// No object-level error is ever reported.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        #endregion

        #region private Load

        /// <summary>
        /// Adds nothing to the base initialization.
        /// </summary>
        public override void InitializeViewModel(Application application)
        {
            base.InitializeViewModel(application);
        }

        #endregion

        #region Export Methods

        private void SaveAsReadonlyBasic(string filePath)
        {
            // The interop Open arguments are ReadOnly, Untitled and WithWindow, all false. This
            // opens the exported copy for editing without showing a window.
            var presentation = Application.Presentations.Open(filePath, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);
            // Setting a write password means the file can still be opened, but changing it
            // requires the password.
            presentation.WritePassword = Password;
            presentation.Save();
            presentation.Close();
        }

        private async Task SaveAsReadonlyCore(string filePath, ProgressDialogController controller)
        {
            controller.SetMessage(garriTra.Controls.Properties.Resources.Exporting);
            // Cancellation is honoured only between slides, after a slide's locks have been
            // applied.
            controller.SetCancelable(true);

            using (var document = PresentationDocument.Open(filePath, true))
            {
                var presentationPart = document.PresentationPart;
                var presentation = presentationPart.Presentation;
                // Materialised into a list so its Count can drive the progress fraction.
                var slideIdList = presentation.SlideIdList.Cast<SlideId>().ToList();

                for (var i = 0; i < slideIdList.Count; i++)
                {
                    // Relationship targets that are not SlideParts are skipped, but they still
                    // advance the progress.
                    var part = presentationPart.GetPartById(slideIdList[i].RelationshipId.Value) as SlidePart;

                    if (part != null)
                    {
                        // The shape tree is itself a group-shape type, so it takes group locks at
                        // its root as well as on nested groups.
                        var shapeTree = part.Slide.CommonSlideData.ShapeTree;

                        // groupshape
                        ((GroupShapeType)shapeTree).NonVisualGroupShapeProperties.NonVisualGroupShapeDrawingProperties.GroupShapeLocks = _groupShapeLocks.CloneNode(true) as GroupShapeLocks;

                        // connectionshape
                        foreach (var connectionShape in shapeTree.Descendants<ConnectionShape>())
                        {
                            connectionShape.NonVisualConnectionShapeProperties.NonVisualConnectorShapeDrawingProperties.ConnectionShapeLocks = _connectionShapeLocks.CloneNode(true) as ConnectionShapeLocks;
                        }

                        // group
                        foreach (var g in shapeTree.Descendants<GroupShape>())
                        {
                            ((GroupShapeType)g).NonVisualGroupShapeProperties.NonVisualGroupShapeDrawingProperties.GroupShapeLocks = _groupShapeLocks.CloneNode(true) as GroupShapeLocks;
                        }

                        // contentpart
                        foreach (var contentPart in shapeTree.Descendants<ContentPart>())
                        {
                            contentPart.NonVisualContentPartProperties.NonVisualInkContentPartProperties.ContentPartLocks = _contentPartLocks.CloneNode(true) as ContentPartLocks;
                        }

                        // picture
                        foreach (var picture in shapeTree.Descendants<Picture>())
                        {
                            picture.NonVisualPictureProperties.NonVisualPictureDrawingProperties.PictureLocks = _pictureLocks.CloneNode(true) as PictureLocks;
                        }

                        // shape
                        foreach (var shape in shapeTree.Descendants<Shape>())
                        {
                            shape.NonVisualShapeProperties.NonVisualShapeDrawingProperties.ShapeLocks = _shapeLocks.CloneNode(true) as ShapeLocks;
                        }
                    }

                    // Returns before the explicit Save and Close below.
                    if (controller.IsCanceled)
                    {
                        return;
                    }

                    // Yields briefly so the progress dialog can repaint and process a cancel click
                    // between slides.
                    await Task.Delay(1);

                    // Uses 1.0 to avoid integer division. With 4 slides, progress goes 0.25, 0.5,
                    // 0.75, 1.0.
                    controller.SetProgress((i + 1.0) / slideIdList.Count);
                }

                presentation.Save();
                document.Close();
            }
        }

        #endregion

        #region private ExecuteExportCommand

        /// <summary>
        /// Async void because it is a command handler; exceptions in the work are passed to the
        /// progress helper together with the error text given below.
        /// </summary>
        private async void ExecuteExportCommand()
        {
            var presentation = Application.ActivePresentation;
            var path = presentation.Path;
            var name = System.IO.Path.GetFileNameWithoutExtension(presentation.Name);
            // The presentation's name without its extension is inserted into the resource pattern;
            // for example, "Deck.pptx" yields "Deck".
            var default_fileName = string.Format(Resources.ExportReadonlyPresentation_DefaultFileName, name);

            var saveFileDialog = new SaveFileDialog
            {
                Filter = Resources.ExportReadonlyPresentation_Filter,
                Title = garriTra.Controls.Properties.Resources.SaveAsTo,
                FileName = default_fileName,
                InitialDirectory = path
            };

            // Any result other than OK, including closing the dialog, abandons the export before
            // any file is written.
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            #region Do Work

            await DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(DialogCoordinator, this, "",
                    garriTra.Controls.Properties.Resources.PleaseBePatient, async controller =>
                    {
                        var filePath = saveFileDialog.FileName;

                        // Saves a separate Open XML .pptx copy that both protection passes then
                        // modify, leaving the active presentation untouched.
                        presentation.SaveCopyAs(filePath, PpSaveAsFileType.ppSaveAsOpenXMLPresentation);

                        // The password pass runs first and closes the file, so the Open XML pass
                        // below can open it for writing.
                        if (IsPasswordProtectChecked)
                            SaveAsReadonlyBasic(filePath);

                        if (IsContentLockChecked)
                            await SaveAsReadonlyCore(filePath, controller);

                        // Opens the exported file's location in Windows Explorer.
                        WindowsExplorerHelper.OpenFilePath(filePath);
                    }, "export readonly presentation error.");

            #endregion
        }

        /// <summary>
        /// At least one protection option must be checked; otherwise the export would only copy the
        /// file.
        /// </summary>
        private bool CanExecuteExportCommand()
        {
            return IsContentLockChecked || IsPasswordProtectChecked;
        }

        #endregion

        #region private ExecuteGetNewPasswordCommand

        private void ExecuteGetNewPasswordCommand()
        {
            // Produces a random 16-character string; it is called at construction and on every
            // change of the password option.
            Password = RandomStringHelper.RandomString(16);
        }

        #endregion
    }
}
