/*
 * Serves the template library. A left click downloads the chosen template's file through the
 * client, opens it with PresentationFileHelper under this library's key, then records the
 * download. The work runs inside the inherited Try wrapper, with a message naming the id.
 */
namespace garriTra.Plugins.Libraries.ViewModels.Library
{
    using garriTra.Models.Session.Content;
    using garriTra.Plugins.Libraries.Helpers;
    using garriTra.Theme.Core.Controls.DialogWindows;
    using garriTra.Theme.Extensions.Helpers;
    using System;
    using System.Threading.Tasks;

    public class TemplateLibraryViewModel : CommonClickLibraryViewModel
    {
        private readonly string libraryKey;

        public TemplateLibraryViewModel() : base(ContentKind.Template)
        {
            this.libraryKey = "lorneRix.Template";
        }

        protected override async Task ExecuteLeftClickCommand(
            IContent content, string fileKey)
        {
            var id = content.Id;

            // Read before the wrapper runs, which ties the download to the view model's
            // cancellation source.
            var token = this.CancellationTokenSource.Token;

            await this.Try(
                async (controller) =>
                {
                    var path = await this.Client.DownloadContent(
                        content, fileKey, token);

                    // An empty or blank path skips both opening and tracking.
                    if (string.IsNullOrWhiteSpace(path)) return;
                    PresentationFileHelper.HandlePresentationFile(
                        this.Application,
                        path, id, this.libraryKey);

                    this.TrackDownload(id);
                },
            $"fail to insert theme with id: {id}");
        }
    }
}
