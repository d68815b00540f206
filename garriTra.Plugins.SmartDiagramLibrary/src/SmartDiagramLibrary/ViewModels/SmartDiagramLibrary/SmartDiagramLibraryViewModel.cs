/*
 * Lists smart diagram content and inserts a chosen item into the active PowerPoint slide. It also
 * owns an editor view model that is started and stopped through IsEditorOpen. An insert runs
 * inside a progress dialog: it finds the slide in view, downloads the item's file through the
 * session, marks an undo entry, places the decompressed group shape and then reports usage. If
 * placement fails, the downloaded file is deleted and the exception is rethrown, so usage is
 * reported only for successful inserts.
 */
using System;
using System.IO;
using System.Threading;
using GalaSoft.MvvmLight.Command;
using garriTra.Client.Web.Session;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using ControlsResources = garriTra.Controls.Properties.Resources;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ClipboardHelper;
using garriTra.Helpers.ComObjectHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.TextHelper;
using garriTra.Models.Content;
using garriTra.Plugins.SmartDiagram.Models;
using garriTra.Plugins.SmartDiagramLibrary.Properties;
using garriTra.Plugins.SmartDiagramLibrary.ViewModels.SmartDiagramEditor;
using garriTra.Plugins.SmartDiagramLibrary.Views;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MahApps.Metro.Controls.Dialogs;

namespace garriTra.Plugins.SmartDiagramLibrary.ViewModels.SmartDiagramLibrary
{
    public partial class SmartDiagramLibraryViewModel : LibraryViewModel
    {
        public SmartDiagramLibraryViewModel()
            : this(null)
        {
        }

        public SmartDiagramLibraryViewModel(IDialogCoordinator dialogCoordinator = null)
            : base(dialogCoordinator)
        {
            // The type is named in full because the property of the same name would otherwise be
            // resolved instead.
            SmartDiagramEditorViewModel = new global::garriTra.Plugins.SmartDiagramLibrary.ViewModels.SmartDiagramEditor.SmartDiagramEditorViewModel();
            Header = Resources.SmartDiagramLibrary;
            ContentType = typeof(SmartDiagramLibraryView);
            // Fully qualified because the inherited ContentType property would otherwise hide the
            // type of the same name.
            ResourceType = global::garriTra.Models.Content.ContentType.SmartDiagram;

            UniformLayout = new UniformLayoutModel(2, 5, 186, 104);
        }

        public bool IsEditorOpen
        {
            get { return _isEditorOpen; }
            set
            {
                // Only a real change initializes or finalizes the editor, so setting the same
                // value twice does not start or stop it again.
                if (!Set(() => IsEditorOpen, ref _isEditorOpen, value))
                    return;

                if (value)
                {
                    SmartDiagramEditorViewModel.InitializeViewModel(Application);
                }
                else
                {
                    SmartDiagramEditorViewModel.FinalizeViewModel();
                }
            }
        }

        public RelayCommand<ItemModel> InsertSmartDiagramCommand
        {
            get
            {
                return _insertSmartDiagramCommand
                       ?? (_insertSmartDiagramCommand = new RelayCommand<ItemModel>(ExecuteInsertSmartDiagramCommand));
            }
        }

        private async void ExecuteInsertSmartDiagramCommand(ItemModel item)
        {
            var token = new CancellationToken();

            await DialogCoordinator.ShowSimpleProgressAsync(this, ControlsResources.Downloading, ControlsResources.PleaseBePatient,
                async controller =>
                {
                    // The slide is found before downloading, so a missing view slide fails without
                    // fetching anything.
                    var slide = Application.ActiveWindow.Selection.GetViewSlide();
                    if (slide == null)
                        throw new Exception(ControlsResources.Library_ViewSlideError);

                    var defaultFile = item.DefaultFile;
                    var itemId = item.Id;
                    var filePath = await Session.Instance.DownloadContent(itemId, defaultFile, token);
                    try
                    {
                        Application.NewUndoEntry();
                        InsertSmartDiagramToSlide(slide, item, filePath);
                    }
                    catch (Exception)
                    {
                        filePath.DeleteFile();
                        throw;
                    }

                    Session.Instance.ReportUsage("garriTra.Plugins.SmartDiagramLibrary", "Insert", itemId);
                }, string.Format("insert smart diagram error with id: {0}", item.UniqueId), token);
        }

        private static void InsertSmartDiagramToSlide(object slide, ItemModel item, string filePath)
        {
            var xml = File.ReadAllText(filePath).DecompressString();
            var shapeRange = slide.InsertGroupShapeGeneric(xml);
            if (shapeRange == null) return;
            // The first shape of the inserted range is named after the item and aspect-locked, so
            // the later width or height change scales it proportionally.
            var shape = shapeRange[1];
            shape.Name = item.UniqueId;
            shape.LockAspectRatio = MsoTriState.msoTrue;

            var shapes = slide.InvokeGetProperty<Shapes>("Shapes", true);
            // The new shape is taken to be last, so index Count - 1 is the shape just before it.
            // When that shape has the same item name, the new copy is placed beside it with a 20
            // point gap instead of being centered.
            if (shapes.Count > 1 && shapes[shapes.Count - 1].Name == item.UniqueId)
            {
                var shapeLast = shapes[shapes.Count - 1];
                // Example: a previous copy at Left 100, Top 50, Width 300, Height 120 is wider
                // than tall, so the new one goes to Left 100, Top 190, Width 300, with its height
                // following from the locked aspect ratio.
                if (shapeLast.Width > shapeLast.Height)
                {
                    shape.Left = shapeLast.Left;
                    shape.Top = shapeLast.Top + shapeLast.Height + 20f;
                    shape.Width = shapeLast.Width;
                }
                else
                {
                    shape.Left = shapeLast.Left + shapeLast.Width + 20f;
                    shape.Top = shapeLast.Top;
                    shape.Height = shapeLast.Height;
                }
            }
            else
            {
                // With the second argument true, both alignments are relative to the slide,
                // centering the shape horizontally and vertically.
                shapeRange.Align(MsoAlignCmd.msoAlignCenters, MsoTriState.msoTrue);
                shapeRange.Align(MsoAlignCmd.msoAlignMiddles, MsoTriState.msoTrue);
            }

            // The placed range is also left on the clipboard.
            shapeRange.Copy();
        }

        private void Application_WindowSelectionChange(Selection selection)
        {
        }
    }
}
