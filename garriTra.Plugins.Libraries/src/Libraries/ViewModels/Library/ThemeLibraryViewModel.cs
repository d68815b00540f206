/*
 * Handles a left click on a theme in the library. It picks which file of the content to fetch,
 * downloads it through the shared client and, if the text that comes back is not blank, hands it
 * to the presentation file helper along with the content id and a fixed tag. It then records the
 * download. All of this runs inside Try, with an error message that names the content id.
 */
using System.Threading.Tasks;
using garriTra.Models.Session.Content;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Plugins.Libraries.Helpers;
using System.Linq;

namespace garriTra.Plugins.Libraries.ViewModels.Library
{
    /// <summary>
    /// view model for theme library
    /// </summary>
    public class ThemeLibraryViewModel : CommonClickLibraryViewModel
    {
        /// <summary>
        /// Fixed tag passed to the presentation file helper with every downloaded theme.
        /// </summary>
        private readonly string _themeTag;

        /// <inheritdoc />
        public ThemeLibraryViewModel()
            : base(ContentKind.Theme)
        {
            _themeTag = "lorneRix.Theme";
        }

        /// <inheritdoc />
        protected override async Task ExecuteLeftClickCommand(IContent content, string fileKey)
        {
            var id = content.Id;
            // The token comes from the view model's cancellation source, so the download can be
            // cancelled from outside this handler.
            var cancellationToken = CancellationTokenSource.Token;
            await this.Try(async controller =>
            {
                // no file key given, use the default file of the theme
                if (string.IsNullOrEmpty(fileKey))
                {
                    // If no entry has the key "default", FirstOrDefault returns an empty pair
                    // whose Value is null, and that null fileKey goes on to DownloadContent as it
                    // is.
                    fileKey = content.Files.FirstOrDefault(pair => pair.Key == "default").Value;
                }

                var theme = await Client.DownloadContent(content, fileKey, cancellationToken);
                // A null, empty or whitespace-only result skips both the insertion and the
                // download tracking.
                if (!string.IsNullOrWhiteSpace(theme))
                {
                    PresentationFileHelper.HandlePresentationFile(Application, theme, id, _themeTag);
                    TrackDownload(id);
                }
            }, "fail to insert theme with id: " + id);
        }
    }
}
