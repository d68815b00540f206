/*
 * Adds a right-click command to the click library view models. The command's parameter goes
 * through the inherited TryParseParameter, and only a successful parse reaches the abstract
 * ExecuteRightClickCommand that subclasses implement. Left-click handling is inherited unchanged.
 */
namespace garriTra.Plugins.Libraries.ViewModels.Library
{
    using garriTra.Helpers;
    using garriTra.Models.Session.Content;
    using MvvmCross.Commands;
    using System.Threading.Tasks;

    public abstract class CommonClickAlternativeLibraryViewModel : CommonClickLibraryViewModel
    {
        private IMvxCommand<object> rightClickCommand;

        /// <summary>
        /// Cached on first read; concurrent runs are disallowed, so the command reports it cannot
        /// execute while a previous run is pending.
        /// </summary>
        public IMvxCommand<object> RightClickCommand =>
            this.rightClickCommand ?? (this.rightClickCommand =
                new MvxAsyncCommand<object>(this.NoneAsync, null, false));

        protected CommonClickAlternativeLibraryViewModel(ContentKind kind) : base(kind)
        {
        }

        protected CommonClickAlternativeLibraryViewModel(ContentKind kind,
            ApplicationHelper.Version minVersion) : base(kind, minVersion)
        {
        }

        /// <summary>
        /// An unparsable parameter completes at once and does nothing.
        /// </summary>
        private Task NoneAsync(object parameter)
        {
            if (!this.TryParseParameter(parameter, out var content,
                out var imagePath))
            {
                return Task.CompletedTask;
            }

            return this.ExecuteRightClickCommand(content, imagePath);
        }

        protected abstract Task ExecuteRightClickCommand(IContent content,
            string fileKey);
    }
}
