/*
 * Inserts library pictures into the active PowerPoint presentation, or passes them to
 * PictureHelper.ReplacePicture for the selected shapes. Both commands download the file through
 * Client, open an undo entry, change the slide and tag it with the content id, delete the
 * downloaded file if that fails, and record the download when it succeeds. A flag makes
 * UpdateCanReplaceState do nothing while a command runs, and each command calls it again with the
 * current selection at the end. Replace acts on the selection stored by that method.
 */
using garriTra.Plugins.Libraries.Properties;
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Models.Session.Content;
using garriTra.Helpers.ShapesHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Plugins.Libraries.Helpers;

namespace garriTra.Plugins.Libraries.ViewModels.Library
{
    public class PictureLibraryViewModel : CommonClickReplaceLibraryViewModel
    {
        /// <summary>
        /// Tag key written with the content id after every insert or replace.
        /// </summary>
        private readonly string _tagName;

        public PictureLibraryViewModel()
            : base(ContentKind.Picture)
        {
            _tagName = "lorneRix.Picture";
        }

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
        }

        public override async Task FinalizeViewModel()
        {
            await base.FinalizeViewModel();
        }

        /// <summary>
        /// Set by both commands, not just the left-click one, so UpdateCanReplaceState leaves
        /// _selection and CanReplace unchanged mid-operation.
        /// </summary>
        private bool _isExecutingLeftClickCommand;
        /// <summary>
        /// Replace works on this stored selection, not on ActiveWindow.Selection at click time.
        /// </summary>
        private Selection _selection;

        protected override async Task ExecuteLeftClickCommand(IContent content, string fileKey)
        {
            _isExecutingLeftClickCommand = true;

            var contentId = content.Id;
            var cancellationToken = CancellationTokenSource.Token;

            await MetroMvxViewModelHelper.Try(this, async controller =>
            {
                var viewSlide = SlideHelper.GetViewSlide(ActiveWindow);
                if (viewSlide == null)
                    throw new Exception(Resources.Library_ViewSlideError);

                var fullFilePath = await Client.DownloadContent(content, fileKey, cancellationToken);
                // An empty path means nothing was downloaded, so the command stops before creating
                // an undo entry or a tag.
                if (string.IsNullOrWhiteSpace(fullFilePath))
                    return;

                try
                {
                    UndoHelper.NewUndoEntry(Application);

                    ShapeRangeHelper.TrySelect(PictureHelper.InsertPicture(viewSlide, fullFilePath), true);

                    TagHelper.SetSlideTag(viewSlide, _tagName, contentId);
                }
                catch (Exception)
                {
                    // Removes the downloaded file if inserting or tagging fails, then rethrows so
                    // Try gets the error and TrackDownload is skipped.
                    FileHelper.DeleteFile(fullFilePath);
                    throw;
                }
                TrackDownload(contentId);

            }, $"fail to insert picture with id: {content.Id}");

            _isExecutingLeftClickCommand = false;

            UpdateCanReplaceState(ActiveWindow.Selection);
        }

        private void UpdateCanReplaceState(Selection selection)
        {
            if (_isExecutingLeftClickCommand) return;

            _selection = selection;

            var shapeRange = ShapeRangeHelper.GetSelectedShapeRange(selection, true);
            // Every selected shape must be an auto shape or freeform: a rectangle plus a picture
            // gives false, as does an empty or missing selection.
            CanReplace = shapeRange != null && shapeRange.Count > 0 && shapeRange.OfType<Shape>().All(shape => shape.Type == Microsoft.Office.Core.MsoShapeType.msoAutoShape || shape.Type == Microsoft.Office.Core.MsoShapeType.msoFreeform);

            // Tells bound commands to query CanExecute again after CanReplace changes.
            ReplaceClickCommand.RaiseCanExecuteChanged();
            LeftClickCommand.RaiseCanExecuteChanged();
        }

        protected override async Task ExecuteReplaceClickCommand(IContent content, string fileKey)
        {
            _isExecutingLeftClickCommand = true;

            var contentId = content.Id;
            var cancellationToken = CancellationTokenSource.Token;

            await MetroMvxViewModelHelper.Try(this, async controller =>
            {
                var fullFilePath = await Client.DownloadContent(content, fileKey, cancellationToken);
                if (string.IsNullOrWhiteSpace(fullFilePath))
                    return;

                try
                {
                    UndoHelper.NewUndoEntry(Application);

                    PictureHelper.ReplacePicture(_selection, fullFilePath);

                    // Tags through the same stored selection that was just replaced.
                    TagHelper.SetSlideTag(_selection, _tagName, contentId);
                }
                catch (Exception)
                {
                    FileHelper.DeleteFile(fullFilePath);
                    throw;
                }
                TrackDownload(contentId);

            }, $"fail to replace picture with id: {content.Id}");

            _isExecutingLeftClickCommand = false;

            UpdateCanReplaceState(ActiveWindow.Selection);
        }
    }
}
