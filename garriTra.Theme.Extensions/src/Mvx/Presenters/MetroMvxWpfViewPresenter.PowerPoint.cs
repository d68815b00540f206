namespace garriTra.Theme.Extensions.Mvx.Presenters
{
    public partial class MetroMvxWpfViewPresenter
    {
        /// <summary>
        /// Takes the add-in's PowerPoint application as the owner of the shown windows and task
        /// panes, and follows its document windows: activation re-parents the free windows,
        /// deactivation after a close and the close itself reset them.
        /// </summary>
        private void InitPowerPointVersion()
        {
            // Detaching first keeps the handlers registered once if RegisterAttributeTypes runs
            // again.
            UnInitPresentationApplication();

            _presentationApplication = _addin?.Application;
            if (_presentationApplication == null)
            {
                return;
            }

            _presentationApplication.WindowActivate += ApplicationWindow_PresentationOpen;
            _presentationApplication.WindowDeactivate += ApplicationWindow_PresentationNewWindow;
            _presentationApplication.PresentationBeforeClose += Presentation_PresentationWindowBeforeClose;
            _presentationApplication.PresentationClose += Presentation_Close;
        }

        private void UnInitPresentationApplication()
        {
            if (_presentationApplication == null)
            {
                return;
            }

            _presentationApplication.WindowActivate -= ApplicationWindow_PresentationOpen;
            _presentationApplication.WindowDeactivate -= ApplicationWindow_PresentationNewWindow;
            _presentationApplication.PresentationBeforeClose -= Presentation_PresentationWindowBeforeClose;
            _presentationApplication.PresentationClose -= Presentation_Close;
        }
    }
}
