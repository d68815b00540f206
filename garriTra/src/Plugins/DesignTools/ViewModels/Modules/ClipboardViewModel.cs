/*
 * Lets the user copy the selected PowerPoint shapes into a shared manager and paste them into the
 * slides selected in the active window. Each command is built on first access with a can-execute
 * check: copy needs a parent view model that reports a shape selected, and paste needs an active
 * window plus shapes held by the manager. Both handlers do nothing without a parent and otherwise
 * pass their work to the parent's HandleWithUndoAndActive. Copying also refreshes ClipboardImage
 * from the shapes' GIF data when that format is present.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using garriTra.Helpers;
using garriTra.Plugins.DesignTools.Models;
using garriTra.Plugins.DesignTools.Models.Clipboard;
using garriTra.Themes.Extensions.Models;
using MvvmCross.Commands;
using PPApplication = Microsoft.Office.Interop.PowerPoint.Application;
using Microsoft.Extensions.Logging;

namespace garriTra.Plugins.DesignTools.ViewModels.Modules
{
    /// <summary>
    /// Represents the view model of Clipboard module.
    /// </summary>
    public class ClipboardViewModel : BasicViewModel
    {
        /// <summary>
        /// Taken from CopyPasteShapesManager.Instance rather than injected, so paste reads back,
        /// through HasOriginalShapes, the shapes that copy stored there.
        /// </summary>
        private readonly CopyPasteShapesManager _copyPasteShapesManager;
        private readonly ILogger _logger;
        private BitmapImage _clipboardImage;
        private IMvxCommand _copyShapesCommand;
        private IMvxCommand _pasteShapesCommand;

        /// <summary>
        /// The logger arrives through the constructor, so the container call in
        /// BasicViewModel.CreateViewModels must be able to supply an ILogger to build this module.
        /// </summary>
        public ClipboardViewModel(ILogger logger) :
            base(DesignToolsKind.Clipboard)
        {
            _logger = logger;
            _copyPasteShapesManager = CopyPasteShapesManager.Instance;
        }

        #region Public Properties

        public BitmapImage ClipboardImage
        {
            get => _clipboardImage;
            set => SetProperty(ref _clipboardImage, value);
        }

        /// <summary>
        /// Built once and cached in the field, so every later read returns the same command
        /// instance to its bindings.
        /// </summary>
        public IMvxCommand CopyShapesCommand =>
            _copyShapesCommand ?? (_copyShapesCommand = new MvxAsyncCommand(CopyShapesCommandHandlerAsync, CanCopyShapesCommandHandler));

        public IMvxCommand PasteShapesCommand =>
            _pasteShapesCommand ?? (_pasteShapesCommand = new MvxAsyncCommand(PasteShapesCommandHandlerAsync, CanPasteShapesCommandHandler));
        #endregion//Public Properties

        #region Private Event Handlers

        private async Task CopyShapesCommandHandlerAsync()
        {
            if (ParentViewModel == null)
                return;

            // The copy runs through the parent's HandleWithUndoAndActive with a name, not directly
            // on this thread.
            await ParentViewModel.HandleWithUndoAndActive(CopyShapes, "CopyShapes");
        }

        private bool CanCopyShapesCommandHandler()
        {
            var viewModel = ParentViewModel;
            if (viewModel == null)
            {
                return false;
            }

            // Copy is enabled only while the parent reports a selected shape.
            return viewModel.IsShapeSelected;
        }

        private async Task PasteShapesCommandHandlerAsync()
        {
            if (ParentViewModel == null)
                return;

            await ParentViewModel.HandleWithUndoAndActive(PasteShapes, "PasteShapes");
        }

        private bool CanPasteShapesCommandHandler()
        {
            if (ParentViewModel == null)
            {
                return false;
            }

            var activeWindow = ParentViewModel.ActiveWindow;
            // Both conditions must hold: for example, with shapes already copied but no active
            // window, paste stays disabled.
            return activeWindow != null && this._copyPasteShapesManager.HasOriginalShapes;
        }

        private void CopyShapes()
        {
            var shapeRange = ParentViewModel.ShapeRange;
            var dataObject = shapeRange?.GetDataObject();

            // If the shape range, its data object or a GIF stream is missing, ClipboardImage keeps
            // its previous picture while the copy below still runs.
            var memoryStream = dataObject?.GetData("image/gif") as MemoryStream;

            if (memoryStream != null)
            {
                ClipboardImage = memoryStream.CreateBitmapImage();
            }

            _copyPasteShapesManager.CopyShapes(ParentViewModel.ShapeRange);

            var viewModel = ParentViewModel;
            if (viewModel == null)
                return;

            var window = viewModel.ActiveWindow;

            if (window == null)
                return;

            window.Selection.Unselect();
        }

        private void PasteShapes()
        {
            var activeWindow = ParentViewModel.ActiveWindow;
            if (activeWindow != null)
            {
                var window = activeWindow;
                // Shapes go into the slides selected in the active window, with the slide the
                // window shows passed alongside.
                var slideRange = window.Selection.SlideRange;
                var parent = window.View.Slide;

                try
                {
                    this._copyPasteShapesManager.PasteShapesToSlideRange(slideRange, parent);
                }
                catch (Exception e)
                {
                    this._logger.LogError(e, $"Failed to {nameof(this.PasteShapesCommandHandlerAsync)}.");
                    // On a failed paste the held shapes are cleared, so HasOriginalShapes turns false and
                    // paste stays disabled until the next copy.
                    this._copyPasteShapesManager.ClearOriginalShapes();
                    // The toast task is discarded rather than awaited, so the handler returns
                    // without waiting on it.
                    _ = this.ShowToastAsync(e.Message);
                }
            }
        }
        #endregion//Private Event Handlers
    }
}
