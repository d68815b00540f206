/*
 * Provides the color-scheme library panel. It sets the base library view model up for scheme
 * content and exposes commands that apply a chosen scheme to the whole active presentation or to
 * the selected slides. Both apply commands go through ApplyColorScheme, which downloads the item,
 * decompresses it to a temporary file and passes that path to an action supplied by the caller,
 * all inside a progress dialog. Creating a new scheme is handed to an owned schemes-manager view
 * model, which is initialized and finalized along with this one.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using garriTra.Client.Web.Session;
using garriTra.Controls.Contents;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.TextHelper;
using garriTra.Models.Content;
using garriTra.Plugins.ColorLibrary.Helpers.ColorScheme;
using garriTra.Plugins.ColorLibrary.Properties;
using garriTra.Plugins.ColorLibrary.ViewModels.ColorSchemesManager;
using garriTra.Plugins.ColorLibrary.Views;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.ColorLibrary.ViewModels.ColorLibrary
{
    public class ColorLibraryViewModel : LibraryViewModel
    {
        /// <summary>
        /// Chains to the main constructor with a null dialog coordinator.
        /// </summary>
        public ColorLibraryViewModel()
            : this(null)
        {

        }

        public ColorLibraryViewModel(IDialogCoordinator dialogCoordinator)
            : base(dialogCoordinator)
        {
            // Created here rather than in InitializeViewModel, so the manager and its commands
            // exist before initialization.
            ColorSchemesManagerViewModel = new ColorSchemesMangerViewModel();

            Header = Resources.ColorLibrary;
            ContentType = typeof(ColorLibraryView);

            // Fully qualified because, inside this class, ContentType names the property set just
            // above and not the enum type.
            ResourceType = garriTra.Models.Content.ContentType.Scheme;
            UniformLayout = new UniformLayoutModel(1, 10, 372, 40, 218, 40);
        }

        public RelayCommand<ItemModel> ApplyToPresentationCommand
        {
            get
            {
                // Created on first access and cached, so the binding always gets the same command
                // instance.
                return _applyToPresentationCommand ??
                       (_applyToPresentationCommand =
                        new RelayCommand<ItemModel>(ExecuteApplyToPresentationCommand));
            }
        }

        public RelayCommand<ItemModel> ApplyToSlidesCommand
        {
            get
            {
                return _applyToSlidesCommand ??
                       (_applyToSlidesCommand =
                        new RelayCommand<ItemModel>(ExecuteApplyToSlidesCommand));
            }
        }

        public RelayCommand NewColorSchemeCommand
        {
            get
            {
                return _newColorSchemeCommand ??
                       (_newColorSchemeCommand =
                        new RelayCommand(ExecuteNewColorSchemeCommand));
            }
        }

        public override void InitializeViewModel(Microsoft.Office.Interop.PowerPoint.Application application)
        {
            // The base call runs first, and the manager is then given the Application property
            // rather than the parameter.
            base.InitializeViewModel(application);

            ColorSchemesManagerViewModel.InitializeBasicViewModel(Application, false);
        }

        public override void FinalizeViewModel()
        {
            // Finalization follows the same order as initialization: base first, then the owned
            // manager.
            base.FinalizeViewModel();

            ColorSchemesManagerViewModel.FinalizeViewModel();
        }

        private async void ExecuteApplyToPresentationCommand(ItemModel item)
        {
            // Read before the awaited dialog, so the scheme goes to the presentation that was
            // active when the command ran.
            Presentation presentation = ActivePresentation;
            await ApplyColorScheme(item, s => ColorSchemeHelper.ApplyToPresentation(presentation, s));
        }

        private async void ExecuteApplyToSlidesCommand(ItemModel item)
        {
            SlideRange slidesRange = ActiveWindow.Selection.GetSelectedSlideRange();
            // When the range is null, slides is null too and is passed to ApplyToSlides unchanged.
            var slides = slidesRange?.Cast<Slide>();
            await ApplyColorScheme(item, s => ColorSchemeHelper.ApplyToSlides(slides, s));
        }

        /// <summary>
        /// Runs the whole apply inside a progress dialog, and the action receives the path of a
        /// decompressed temporary copy of the scheme file. Errors are rethrown to the progress
        /// helper along with a message naming the item's UniqueId.
        /// </summary>
        public async Task ApplyColorScheme(ItemModel item, Action<string> applyColorScheme)
        {
            // A default CancellationToken can never be canceled, so the download and the dialog
            // always run to completion.
            var token = new System.Threading.CancellationToken();

            await DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(DialogCoordinator,
                                                                   this,
                                                                   garriTra.Controls.Properties.Resources.Applying,
                                                                   garriTra.Controls.Properties.Resources.PleaseBePatient,
                                                                   async (controller) =>
                                                                   {
                                                                       string fileUrl = item.DefaultFile;
                                                                       int id = item.Id;

                                                                       string destinationPath = await Session.Instance.DownloadContent(id, fileUrl, token);
                                                                       try
                                                                       {
                                                                           // Recorded before the presentation is touched, ahead
                                                                           // of any change the action makes.
                                                                           UndoHelper.NewUndoEntry(Application);

                                                                           string t = FileHelper.GenerateRandomeFilePath();
                                                                           // The downloaded file holds compressed text, so it
                                                                           // is expanded here and written to a new random path
                                                                           // for the action to read.
                                                                           string content = CompressorHelper.DecompressString(System.IO.File.ReadAllText(destinationPath));
                                                                           System.IO.File.WriteAllText(t, content);

                                                                           // With a null action nothing is applied, but the
                                                                           // temporary file is still written and deleted.
                                                                           applyColorScheme?.Invoke(t);
                                                                           FileHelper.DeleteFile(t);
                                                                       }
                                                                       catch (Exception)
                                                                       {
                                                                           FileHelper.DeleteFile(fileUrl);
                                                                           throw;
                                                                       }

                                                                       // Reached only when no exception was thrown, so a
                                                                       // failed apply is never reported as an insert.
                                                                       Session.Instance.ReportUsage("garriTra.Plugins.ColorLibrary", "Insert", id);
                                                                   },
                                                                   String.Format("apply color scheme error with id: {0}", item.UniqueId),
                                                                   token);
        }

        private void ExecuteNewColorSchemeCommand()
        {
            // Reuses the manager's create-from-current-slide command with a null parameter instead
            // of duplicating its logic.
            ColorSchemesManagerViewModel.CreateFromCurrentSlideCommand.Execute(null);
        }
    }
}
