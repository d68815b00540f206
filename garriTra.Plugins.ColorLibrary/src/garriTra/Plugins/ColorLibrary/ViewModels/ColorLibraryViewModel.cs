/*
 * Supplies the view model for a PowerPoint color-scheme library that applies a chosen library item
 * to the active presentation or to the selected slides. Both apply commands capture their target
 * first and then call ApplyColorScheme. That method downloads the item, writes its decompressed
 * content to a temporary file and passes the path to a callback. It does this inside a progress
 * dialog that can be cancelled. The class also owns a color-scheme manager view model, whose
 * lifecycle it ties to its own and to which the new-scheme command forwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.TextHelper;
using garriTra.Models.Content;
using garriTra.Models.Plugin;
using garriTra.Plugins.ColorLibrary.Helpers.ColorScheme;
using garriTra.Plugins.ColorLibrary.Models;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Plugins.ColorLibrary.Properties;

namespace garriTra.Plugins.ColorLibrary.ViewModels
{
    public class ColorLibraryViewModel : LibraryViewModel
    {
        private RelayCommand<ItemModel> _applyToPresentationCommand;
        private RelayCommand<ItemModel> _applyToSlidesCommand;
        private RelayCommand _newColorSchemeCommand;
        /// <summary>
        /// Created once in the constructor with this instance as its owner, so it lives as long as
        /// this view model.
        /// </summary>
        private readonly ColorSchemesMangerViewModel _colorSchemesMangerViewModel;

        public ColorLibraryViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel)
            : base(dialogCoordinator, host, viewModel)
        {
            Header = Resources.ColorLibrary;
            ViewType = typeof(Views.ColorLibraryView);
            ResourceType = ContentType.Color;
            UniformLayout = UiSettings.UniformLayout;
            FilterLayout = UiSettings.FilterLayout;

            _colorSchemesMangerViewModel = new ColorSchemesMangerViewModel(dialogCoordinator, host, this);
        }

        public RelayCommand<ItemModel> ApplyToPresentationCommand
        {
            // The presentation is read before the await, so the scheme goes to whichever
            // presentation was active when the command ran.
            get { return _applyToPresentationCommand ?? (_applyToPresentationCommand = new RelayCommand<ItemModel>(async (o) => { var presentation = ActivePresentation; await ApplyColorScheme(o, s => ColorSchemeHelper.ApplyToPresentation(presentation, s)); }, false)); }
        }

        public RelayCommand<ItemModel> ApplyToSlidesCommand
        {
            // The null-conditional means that when there is no slide range, null rather than an
            // empty sequence reaches ApplyToSlides.
            get { return _applyToSlidesCommand ?? (_applyToSlidesCommand = new RelayCommand<ItemModel>(async (o) => { var slides = SlideHelper.GetSelectedSlideRange(ActiveWindow.Selection)?.Cast<Slide>(); await ApplyColorScheme(o, s => ColorSchemeHelper.ApplyToSlides(slides, s)); }, false)); }
        }

        public ColorSchemesMangerViewModel ColorSchemesManagerViewModel
        {
            get { return _colorSchemesMangerViewModel; }
        }
        public RelayCommand NewColorSchemeCommand
        {
            get
            {
                // Delegates entirely to the manager's command, passing no parameter.
                return _newColorSchemeCommand ?? (_newColorSchemeCommand = new RelayCommand(() => ColorSchemesManagerViewModel.CreateFromCurrentSlideCommand.Execute(null), false));
            }
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // The manager is initialized after the base class, so anything the base sets up is in
            // place first.
            ColorSchemesManagerViewModel.InitializeBasicViewModel(Application, false);
        }

        public override void FinalizeViewModel()
        {
            // Teardown runs in the reverse order of InitializeViewModel: the manager first, then
            // the base.
            ColorSchemesManagerViewModel.FinalizeViewModel();
            base.FinalizeViewModel();
        }

        /// <summary>
        /// Shows a progress dialog and applies one library item by handing the path of its
        /// decompressed file to applyColorScheme. The cancellation source lives only as long as the
        /// dialog call.
        /// </summary>
        public async Task ApplyColorScheme(ItemModel item, Action<string> applyColorScheme)
        {
            using (var cancelSource = new CancellationTokenSource())
            {
                await DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(DialogCoordinator, ThisViewModel, Controls.Properties.Resources.Applying, Controls.Properties.Resources.PleaseBePatient, async controller =>
                {
                    var itemId = item.Id;
                    var filePath = await DownloadContent(itemId, Resources.ColorLibrary, null, false, cancelSource.Token);
                    // A blank path ends the work early, with no undo entry and no usage report.
                    if (string.IsNullOrWhiteSpace(filePath))
                        return;
                    try
                    {
                        // The undo entry is opened before the callback changes anything in the
                        // document.
                        UndoHelper.NewUndoEntry(Application);
                        var newFilePath = FileHelper.GetRandomFilePath();
                        // The downloaded file holds compressed text, so it is expanded into a
                        // fresh random path for the callback to read.
                        var data = CompressorHelper.ReadCompressedStringFromFile(filePath);
                        File.WriteAllText(newFilePath, data);
                        applyColorScheme?.Invoke(newFilePath);
                        FileHelper.TryDeleteFile(newFilePath);
                    }
                    catch (Exception)
                    {
                        // On failure the downloaded file is deleted and the exception is rethrown.
                        // The temporary file is left in place, because TryDeleteFile on it is only
                        // reached when the apply step succeeds.
                        FileHelper.TryDeleteFile(filePath);
                        throw;
                    }
                    // Reached only when the download and the apply succeed, because the catch
                    // rethrows and blank paths return earlier.
                    Session.ReportUsage(ApiUsageEvent.Events.Apply, ApiUsageEvent.Types.Color, itemId);
                }, string.Format(Resources.ApplyingLiteral, item.UniqueId), cancelSource);
            }
        }
    }
}
