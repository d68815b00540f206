/*
 * Base for library view models whose items react to a left click. The bound command passes its raw
 * parameter to TryParseParameter. Only when that yields content and a file key does it await the
 * subclass's ExecuteLeftClickCommand; any other parameter finishes as a completed task.
 */
namespace garriTra.Plugins.Libraries.ViewModels.Library
{
    using garriTra.Helpers;
    using garriTra.Models.Session.Content;
    using garriTra.Plugins.Libraries.Models;
    using MvvmCross.Commands;
    using System.Threading.Tasks;

    public abstract class CommonClickLibraryViewModel : LibraryViewModel
    {
        private IMvxCommand<object> leftClickCommand;

        public IMvxCommand<object> LeftClickCommand =>
            this.leftClickCommand ?? (this.leftClickCommand =
                new MvxAsyncCommand<object>(this.NoneAsync, null, false));

        protected CommonClickLibraryViewModel(ContentKind kind) : base(kind)
        {
        }

        protected CommonClickLibraryViewModel(ContentKind kind,
            ApplicationHelper.Version minVersion) : base(kind, minVersion)
        {
        }

        private Task NoneAsync(object parameter)
        {
            if (!this.TryParseParameter(parameter, out var content,
                out var imagePath))
            {
                return Task.CompletedTask;
            }

            return this.ExecuteLeftClickCommand(content, imagePath);
        }

        /// <summary>
        /// Receives the parsed content, and the second value output by TryParseParameter as the
        /// key.
        /// </summary>
        protected abstract Task ExecuteLeftClickCommand(IContent content,
            string fileKey);
    }
}
