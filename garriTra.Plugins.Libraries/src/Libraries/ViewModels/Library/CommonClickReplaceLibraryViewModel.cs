/*
 * Extends the left-click base with a replace command and a CanReplace flag. The replace command
 * follows the same path as the left-click one: it parses the parameter with TryParseParameter,
 * then hands the content and file key to the abstract ExecuteReplaceClickCommand, or does nothing
 * when parsing fails.
 */
namespace garriTra.Plugins.Libraries.ViewModels.Library
{
    using garriTra.Helpers;
    using garriTra.Models.Session.Content;
    using MvvmCross.Commands;
    using System.Threading.Tasks;

    public abstract class CommonClickReplaceLibraryViewModel : CommonClickLibraryViewModel
    {
        private bool canReplace;
        private IMvxCommand<object> replaceClickCommand;

        /// <summary>
        /// SetProperty raises a change notification only when the value differs, so bound views can
        /// show or hide the replace action.
        /// </summary>
        public bool CanReplace
        {
            get { return this.canReplace; }
            set { this.SetProperty(ref this.canReplace, value); }
        }

        public IMvxCommand<object> ReplaceClickCommand =>
            this.replaceClickCommand ?? (this.replaceClickCommand =
                new MvxAsyncCommand<object>(this.NoneAsync, null, false));

        protected CommonClickReplaceLibraryViewModel(ContentKind kind) : base(
            kind)
        {
        }

        protected CommonClickReplaceLibraryViewModel(ContentKind kind,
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

            return this.ExecuteReplaceClickCommand(content, imagePath);
        }

        protected abstract Task ExecuteReplaceClickCommand(IContent content,
            string fileKey);
    }
}
