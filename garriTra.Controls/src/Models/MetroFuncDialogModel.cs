/*
 * Base for PowerPoint function dialogs: it names itself after its type, offers a help command for
 * that name through the session, and while open keeps ActiveWindow and ActivePresentation in step
 * with the application. InitializeViewModel subscribes to four Application events and takes an
 * initial reading. FinalizeViewModel removes those same handlers, so the two are meant to be
 * called in pairs. The handlers ignore their arguments and re-read the current state from
 * Application.
 */
using GalaSoft.MvvmLight.Command;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Models.Plugin;
using garriTra.Models.Session;
using garriTra.Helpers.TextHelper;
using MahApps.Metro.Controls.Dialogs;

// ReSharper disable SuggestBaseTypeForParameter

namespace garriTra.Controls.Models
{
    public abstract class MetroFuncDialogModel : MetroDialogModel, IMetroFuncDialogModel
    {
        #region [============ Commands ============]
        private RelayCommand openFunctionLinkCommand;
        public RelayCommand OpenFunctionLinkCommand
        {
            get
            {
                // The command is created lazily on first access; the Id setter in the constructor
                // already touches it, so it exists before construction ends.
                return this.openFunctionLinkCommand ?? (this.openFunctionLinkCommand = new RelayCommand(OpenFunctionLinked, CanOpenFunctionLinked));
            }
        }
        #endregion

        #region [============ Fields ============]
        private string id;
        private DocumentWindow activeWindow;
        private Presentation activePresentation;
        #endregion

        #region [========= Constructors =========]
        /// <summary>
        /// This constructor passes a null host, which leaves Application and Session null;
        /// InitializeViewModel then returns without subscribing, and both active properties stay
        /// null.
        /// </summary>
        protected MetroFuncDialogModel()
            : this(null, null, null)
        {
        }

        protected MetroFuncDialogModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel)
            : base(dialogCoordinator, host, viewModel)
        {
            // The id is the type name with "ViewModel" trimmed from its end; the help command is
            // enabled only when this leaves a non-blank string.
            Id = TrimHelper.TrimEndString(GetType().Name, "ViewModel");
        }

        protected MetroFuncDialogModel(IMetroDialogModel viewModel)
            : base(viewModel)
        {
            Id = TrimHelper.TrimEndString(GetType().Name, "ViewModel");
        }
        #endregion

        #region [========= Properties =========]
        public string Id
        {
            get
            {
                return this.id;
            }
            private set
            {
                // Set returns true only when the id changes, and only then is the command told to
                // re-query CanOpenFunctionLinked.
                if (Set(() => Id, ref this.id, value))
                {
                    OpenFunctionLinkCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public DocumentWindow ActiveWindow
        {
            get
            {
                return this.activeWindow;
            }
            private set
            {
                Set(() => ActiveWindow, ref this.activeWindow, value);
            }
        }

        public Presentation ActivePresentation
        {
            get
            {
                return this.activePresentation;
            }
            private set
            {
                Set(() => ActivePresentation, ref this.activePresentation, value);
            }
        }
        #endregion

        /// <summary>
        /// From opening until it is finalized the model follows the application's windows.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // Without an Application nothing is subscribed, and FinalizeViewModel's own null check
            // keeps the pair balanced.
            if (Application == null)
            {
                return;
            }

            Application.WindowActivate += Application_WindowActivate;
            Application.WindowDeactivate += Application_WindowDeactivate;
            Application.PresentationClose += Application_WindowBeforeClose;
            Application.WindowBeforeRightClick += Application_WindowBeforeRightClick;
            // Events only report later changes, so the current window and presentation are read
            // once here.
            UpdateActiveWindow();
            UpdateActivePresentation();
        }

        public override void FinalizeViewModel()
        {
            if (Application != null)
            {
                Application.WindowActivate -= Application_WindowActivate;
                Application.WindowDeactivate -= Application_WindowDeactivate;
                Application.PresentationClose -= Application_WindowBeforeClose;
                Application.WindowBeforeRightClick -= Application_WindowBeforeRightClick;
            }

            base.FinalizeViewModel();
        }

        #region [====== Private Methods ========]
        /// <summary>
        /// Activation, deactivation and close refresh only ActivePresentation, not ActiveWindow.
        /// </summary>
        private void Application_WindowDeactivate(Presentation pres, DocumentWindow wn)
        {
            UpdateActivePresentation();
        }

        private void Application_WindowActivate(Presentation pres, DocumentWindow wn)
        {
            UpdateActivePresentation();
        }

        private void Application_WindowBeforeClose(Presentation pres)
        {
            UpdateActivePresentation();
        }

        private void Application_WindowBeforeRightClick(Selection sel, ref bool cancel)
        {
            // Right-click is the only event that refreshes ActiveWindow after initialization.
            UpdateActiveWindow();
            UpdateActivePresentation();
        }

        private void UpdateActiveWindow()
        {
            // Checking Count first gives null instead of reading ActiveWindow when no window is
            // open.
            ActiveWindow = Application.Windows.Count > 0 ? Application.ActiveWindow : null;
        }

        private void UpdateActivePresentation()
        {
            ActivePresentation = Application.Presentations.Count > 0 ? Application.ActivePresentation : null;
        }

        private void OpenFunctionLinked()
        {
            Session.GetHelp(id, "_");
        }

        private bool CanOpenFunctionLinked()
        {
            // The help command runs only for a non-blank id.
            return !string.IsNullOrWhiteSpace(id);
        }
        #endregion
    }
}
