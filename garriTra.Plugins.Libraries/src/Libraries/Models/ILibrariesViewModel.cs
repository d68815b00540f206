/*
 * Describes the dialog model that hosts the libraries: the current library and content, plus
 * filter, preview and layout flags, with each visibility flag declared beside its own show and
 * close commands.
 */
using garriTra.Models.Session.Content;
using garriTra.Theme.Extensions.Models;
using MvvmCross.Commands;

namespace garriTra.Plugins.Libraries.Models
{
    public interface ILibrariesViewModel : IMetroDialogModel
    {
        ILibraryViewModel CurrentLibrary { get; set; }
        IContent CurrentContent { get; set; }

        bool IsFiltersVisible { get; set; }
        bool IsLargeLayout { get; set; }
        IMvxCommand ShowFiltersCommand { get; }
        IMvxCommand CloseFiltersCommand { get; }

        bool IsPreviewVisible { get; set; }
        /// <summary>
        /// Takes the content item to preview as its parameter, unlike the parameterless close
        /// command.
        /// </summary>
        IMvxCommand<IContent> ShowPreviewCommand { get; }
        IMvxCommand ClosePreviewCommand { get; }

        IMvxCommand ShowUploadCommand { get; }
    }
}
