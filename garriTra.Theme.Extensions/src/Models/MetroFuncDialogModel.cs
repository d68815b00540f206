/*
 * Dialog view model bound to the PowerPoint application taken from IAddin. On initialize it
 * subscribes to four application events and reads the current active window and presentation. Each
 * event reads them again, and the private setters call the virtual change hooks only when a value
 * actually differs. Finalize removes the same handlers before running the base finalize, so
 * initialize and finalize calls must be paired.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using MvvmCross.ViewModels;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Models.Plugin;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace garriTra.Theme.Extensions.Models
{
    public abstract class MetroFuncDialogModel : MetroDialogModel, IMetroFuncDialogModel
    {
        private Presentation _activePresentation;
        private DocumentWindow _activeWindow;
        private readonly IAddin _addin;
        private readonly Application _application;

        protected MetroFuncDialogModel()
        {
            _addin = MvvmCross.Mvx.IoCProvider.Resolve<IAddin>();
            // The application is read once at construction; it may be null, and later code checks
            // for that.
            _application = Addin.Application;
        }

        protected IAddin Addin => _addin;
        protected Application Application => _application;

        public DocumentWindow ActiveWindow
        {
            get => _activeWindow;
            private set
            {
                // The hook runs only on a real change, so repeated events for the same window do
                // not call OnActiveWindowChanged again.
                if (!SetProperty(ref _activeWindow, value))
                {
                    return;
                }

                OnActiveWindowChanged();
            }
        }

        public Presentation ActivePresentation
        {
            get => _activePresentation;
            private set
            {
                if (!SetProperty(ref _activePresentation, value))
                {
                    return;
                }

                OnActivePresentationChanged();
            }
        }

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            // The model follows the active window and presentation from opening until it is
            // finalized.
            if (Application != null)
            {
                // Close, final close and new-presentation events refresh only the presentation,
                // while window activation refreshes both values.
                Application.PresentationClose += Application_PresentationAfterClose;
                Application.PresentationCloseFinal += Application_PresentationCloseFinal;
                Application.AfterNewPresentation += Application_AfterNewPresentation;
                Application.WindowActivate += Application_WindowActivate;
            }

            // Reading after subscribing ensures both values are set even if no event ever fires.
            UpdateActiveWindow();
            UpdateActivePresentationWindow();
        }

        public override async Task FinalizeViewModel()
        {
            // When Application is null no handlers were added, so there is nothing to remove.
            if (Application != null)
            {
                Application.PresentationClose -= Application_PresentationAfterClose;
                Application.PresentationCloseFinal -= Application_PresentationCloseFinal;
                Application.AfterNewPresentation -= Application_AfterNewPresentation;
                Application.WindowActivate -= Application_WindowActivate;
            }

            // The base finalize runs last, after the event handlers are already detached.
            await base.FinalizeViewModel();
        }

        private void Application_PresentationAfterClose(Presentation Pres)
        {
            UpdateActivePresentationWindow();
        }

        private void Application_PresentationCloseFinal(Presentation Pres)
        {
            UpdateActivePresentationWindow();
        }


        private void Application_AfterNewPresentation(Presentation Pres)
        {
            UpdateActivePresentationWindow();
        }

        private void Application_WindowActivate(Presentation Pres, DocumentWindow Wn)
        {
            // Activating a window can switch the presentation too, so both values are refreshed in
            // order.
            UpdateActiveWindow();
            UpdateActivePresentationWindow();
        }

        private void UpdateActiveWindow()
        {
            // With no Application the null-conditional makes ActiveWindow null, which still raises
            // the change hook if a window was stored.
            ActiveWindow = Application?.TryGetActiveWindow();
        }

        private void UpdateActivePresentationWindow()
        {
            ActivePresentation = Application?.TryGetActivePresentation();
        }

        /// <summary>
        /// Empty hooks that subclasses override to react to a new window or presentation.
        /// </summary>
        public virtual void OnActiveWindowChanged() { }

        public virtual void OnActivePresentationChanged() { }
    }

    public abstract class MetroFuncDialogModel<TParameter> : MetroFuncDialogModel, IMvxViewModel<TParameter>
    {
        /// <summary>
        /// Parameterized variant: subclasses must implement Prepare for their typed parameter.
        /// </summary>
        public abstract void Prepare(TParameter parameter);
    }
} 
