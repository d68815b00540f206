/*
 * Adds color-scheme content to a library, with two context-menu commands that apply a scheme to
 * the whole active presentation or to the selected slides. Each command parses its parameter into
 * a content item and passes ApplyColorScheme a callback that chooses the target. ApplyColorScheme
 * downloads the content and turns its compressed text into a plain temporary file. It starts an
 * undo entry, runs the callback with the temp file path, and deletes that file. Errors go through
 * this.Try with a message that names the content id.
 */
using garriTra.Helpers;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.TextHelper;
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Helpers;
using garriTra.Plugins.Libraries.Models;
using garriTra.Plugins.Libraries.ViewModels.Editor;
using garriTra.Theme.Core.Controls.DialogWindows;
using garriTra.Theme.Extensions.Helpers;
using MvvmCross;
using MvvmCross.Commands;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace garriTra.Plugins.Libraries.ViewModels.Library
{
    public class ColorLibraryViewModel : LibraryViewModel
    {
        public ColorLibraryViewModel() : base(ContentKind.ColorScheme, garriTra.Helpers.ApplicationHelper.Version.PowerPoint2007)
        {
            IsEditable = true;
            // The editor comes from the MvvmCross IoC container, so its constructor dependencies
            // are filled in by the container.
            EditorViewModel = Mvx.IoCProvider.IoCConstruct<ColorSchemesEditorViewModel>();
        }

        #region CONTEXT MENU ACTIONS

        IMvxCommand<object> applyToPresentationCommand;
        public IMvxCommand<object> ApplyToPresentationCommand
        {
            get
            {
                // The command is built on first access and cached in the field; its can-execute
                // check returns true, so it is never disabled.
                return applyToPresentationCommand ?? (applyToPresentationCommand = new MvxAsyncCommand<object>(
                    async (e) =>
                    {
                        if (TryParseParameter(e, out IContent content, out string tagName))
                        {
                            // The presentation is read before any await, so the scheme goes to the
                            // presentation that was active when the command ran; without one,
                            // nothing is downloaded.
                            var presentation = ActivePresentation;
                            if (presentation != null)
                            {
                                await ApplyColorScheme(content, (s) =>
                                {
                                    ColorSchemeHelper.ApplyToPresentation(presentation, s);
                                });
                            }
                        }
                    },
                    (e) => true));
            }
        }

        IMvxCommand<object> applyToSlidesCommand;
        public IMvxCommand<object> ApplyToSlidesCommand
        {
            get
            {
                return applyToSlidesCommand ?? (applyToSlidesCommand = new MvxAsyncCommand<object>(
                    async (e) =>
                    {
                        if (TryParseParameter(e, out IContent content, out string tagName))
                        {
                            var window = ActiveWindow;
                            if (window != null)
                            {
                                // The selected slides are read before the download, and only Slide
                                // objects are kept.
                                var slides = SlideHelper.GetSelectedSlideRange(window.Selection)?.OfType<Microsoft.Office.Interop.PowerPoint.Slide>().ToList();
                                await ApplyColorScheme(content, (s) =>
                                {
                                    ColorSchemeHelper.ApplyToSlides(slides, s);
                                });
                            }
                        }
                    },
                    (e) => true));
            }
        }

        #endregion

        #region METHODS

        public async Task ApplyColorScheme(IContent content, Action<string> applyColorScheme)
        {
            // The token is read once, so cancelling the shared source stops the download.
            var token = CancellationTokenSource.Token;
            var contentId = content.Id;
            await this.Try(async (controller) =>
            {
                var contentPath = await Client.DownloadContent(content, null, token);

                // An empty or whitespace path ends the method early: nothing is applied and no
                // download is tracked.
                if (string.IsNullOrWhiteSpace(contentPath))
                {
                    return;
                }

                try
                {
                    UndoHelper.NewUndoEntry(Application);
                    var tempPath = FileHelper.GenerateRandomFilePath(null);
                    // The callback gets a path to the decompressed text, not the downloaded file.
                    var colorValues = CompressorHelper.ReadCompressedStringFromFile(contentPath);
                    File.WriteAllText(tempPath, colorValues);
                    applyColorScheme?.Invoke(tempPath);
                    FileHelper.DeleteFile(tempPath);
                }
                catch (Exception)
                {
                    // The downloaded file is deleted before the exception is rethrown to Try.
                    FileHelper.DeleteFile(contentPath);
                    throw;
                }


                // This line runs only after a successful apply.
                TrackDownload(contentId);
            }, $"fail to apply color scheme with id: {contentId}");
        }
        #endregion

    }
}
