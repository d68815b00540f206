/*
 * Base dialog model that tracks PowerPoint's active window and presentation. The constructor
 * resolves the add-in from the MvvmCross container and keeps its application object.
 * InitializeViewModel subscribes to the application's open, close, save and window-activate events
 * and reads the current state, and FinalizeViewModel unsubscribes. Each event re-reads the active
 * state into properties whose setters call overridable hooks only on change. The generic subclass
 * adds MvvmCross parameter preparation.
 */
using garriTra.Helpers.ApplicationHelper;
using garriTra.Models.Plugin;
using garriTra.Themes.Extensions.Models;
using Microsoft.Extensions.Logging;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Threading.Tasks;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace garriTra.Themes.Extensions.Models
{
    public abstract partial class MetroFuncDialogModel : MetroDialogModel, IMetroFuncDialogModel
    {
        private Presentation activePresentation;
        private DocumentWindow activeWindow;
        private readonly IAddin addin;
        private readonly Application pptApplication;
        protected MetroFuncDialogModel() : base()
        {
            // If no add-in is registered, both fields stay null. The null checks below then skip
            // event wiring, and the active window and presentation remain null.
            if (MvvmCross.Mvx.IoCProvider.TryResolve(out IAddin resolvedAddin))
            {
                addin = resolvedAddin;
                pptApplication = Addin?.Application;
            }
        }

        protected IAddin Addin => this.addin;

        protected Microsoft.Office.Interop.PowerPoint.Application Application => this.pptApplication;

        public DocumentWindow ActiveWindow
        {
            get => activeWindow;
            private set
            {
                // The hook runs only when the new window reference differs from the stored one, so
                // re-reading the same window does nothing.
                if (SetProperty(ref activeWindow, value))
                {
                    OnActiveWindowChanged();
                }
            }
        }

        public Presentation ActivePresentation
        {
            get => activePresentation;
            private set
            {
                if (SetProperty(ref activePresentation, value))
                {
                    OnActivePresentationChanged();
                }
            }
        }

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel().ConfigureAwait(true);
            // The model starts from the window and presentation that are active when it opens,
            // and follows them until it is finalized.
            AttachPresentationHandlers();
            UpdateActiveWindow();
            UpdateActivePresentation();
        }

        public override async Task FinalizeViewModel()
        {
            // Unsubscribing first stops the application's events from reaching this model from
            // this point on.
            DetachPresentationHandlers();
            await base.FinalizeViewModel().ConfigureAwait(true);
        }

        private void UpdateActiveWindow()
        {
            ActiveWindow = Application?.TryGetActiveWindow();
        }

        private void UpdateActivePresentation()
        {
            ActivePresentation = Application?.TryGetActivePresentation();
        }

        private void HandlePresentationOpened(Presentation Pres)
        {
            UpdateActivePresentation();
        }

        private void HandlePresentationClosed(Presentation Pres)
        {
            UpdateActivePresentation();
        }

        private void HandlePresentationSaved(Presentation Pres)
        {
            UpdateActivePresentation();
        }

        /// <summary>
        /// Activating a window can also switch presentations, so both values are refreshed here,
        /// while the open, close and save handlers refresh only the presentation.
        /// </summary>
        private void HandleWindowChanged(Presentation Pres, DocumentWindow Wn)
        {
            UpdateActiveWindow();
            UpdateActivePresentation();
        }

        private void AttachPresentationHandlers()
        {
            Application application = this.Application;
            if (application != null)
            {
                application.PresentationOpen += HandlePresentationOpened;
                application.PresentationClose += HandlePresentationClosed;
                application.PresentationSave += HandlePresentationSaved;
                application.WindowActivate += HandleWindowChanged;
            }
        }

        private void DetachPresentationHandlers()
        {
            // Because pptApplication is readonly, this removes the handlers from the same object
            // they were added to in AttachPresentationHandlers.
            Application application = this.Application;
            if (application != null)
            {
                application.PresentationOpen -= HandlePresentationOpened;
                application.PresentationClose -= HandlePresentationClosed;
                application.PresentationSave -= HandlePresentationSaved;
                application.WindowActivate -= HandleWindowChanged;
            }
        }

        /// <summary>
        /// Override to react to a new active window; the base version does nothing.
        /// </summary>
        public virtual void OnActiveWindowChanged()
        {

        }

        public virtual void OnActivePresentationChanged()
        {

        }
    }

    /// <summary>
    /// Adds the MvvmCross parameter contract: subclasses receive their navigation parameter through
    /// Prepare.
    /// </summary>
    public abstract class MetroFuncDialogModel<TParameter> : MetroFuncDialogModel, IMvxViewModel<TParameter>
    {
        protected MetroFuncDialogModel() : base()
        {
        }

        public abstract void Prepare(TParameter parameter);
    }
}
