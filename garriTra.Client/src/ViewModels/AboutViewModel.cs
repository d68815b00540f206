/*
 * Builds the about dialog's data from local resources and then, when the dialog opens, tries to
 * replace it with details from the client. InitializeViewModel finds the hosting window and hooks
 * a drag handler, which FinalizeViewModel removes. It then asks the client for the latest package
 * and stores the result on the shared client. It sets the update flags and button text, and opens
 * the check-update window by itself when a newer version exists. The two commands open the
 * feedback and check-update windows through the MvvmCross navigation service.
 */
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Client.Properties;
using garriTra.Core;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Models.Session;
using garriTra.Theme.Extensions.Mvx.Presenters;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using MvvmCross;
using MvvmCross.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Drawing.Imaging;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace garriTra.Client.ViewModels
{
    public class AboutViewModel : Theme.Extensions.Models.MetroDialogModel
    {

        #region FIELD
        private garriTra.Models.Session.IClient _client;

        /// <summary>
        /// Built once in the constructor from resources and kept so InitializeViewModel can fall
        /// back to it when GetAbout throws.
        /// </summary>
        private Models.Http.Response.Body.AboutModel _aboutModel;

        /// <summary>
        /// The about data currently bound to the view: it starts as _aboutModel and is replaced by
        /// whatever the client returns.
        /// </summary>
        private garriTra.Models.Session.IAbout _about;

        /// <summary>
        /// Set in InitializeViewModel from the presenter; it stays null when no hosting window is
        /// found, and then no drag handler is attached.
        /// </summary>
        private Window _window;

        private bool _isJoinBeta;

        private bool _hasNewVersion;

        /// <summary>
        /// True only while GetLatestPackage is awaited, so the view can show progress for that
        /// call.
        /// </summary>
        private bool _isCheckingUpdate;

        private string _checkUpdateText;
        #endregion

        #region PROPERTY
        public Window RootWindow
        {
            get { return _window; }
            private set { _window = value; }
        }

        public garriTra.Models.Session.IAbout About
        {
            get { return _about; }
            set
            {
                // SupportLink and FeedbackLink are computed from _about, so they are announced
                // only when SetProperty reports that the value actually changed.
                if(SetProperty(ref _about, value))
                {
                    RaisePropertyChanged(() => SupportLink);
                    RaisePropertyChanged(() => FeedbackLink);
                }
            }
        }

        /// <summary>
        /// Both links read through a null-conditional, so they are null while About is null.
        /// </summary>
        public string SupportLink { get => _about?.SupportLink; }

        public string FeedbackLink { get => _about?.FeedbackLink; }


        public bool IsJoinBeta
        {
            get { return _isJoinBeta; }
            set => SetProperty(ref _isJoinBeta, value);
        }

        public bool HasNewVersion
        {
            get { return _hasNewVersion; }
            set => SetProperty(ref _hasNewVersion, value);
        }

        public bool IsCheckingUpdate
        {
            get { return _isCheckingUpdate; }
            set => SetProperty(ref _isCheckingUpdate, value);
        }

        public string CheckUpdateText
        {
            get { return _checkUpdateText; }
            set => SetProperty(ref _checkUpdateText, value);
        }
        #endregion

        #region Commands
        private MvvmCross.Commands.IMvxCommand _checkUpdateCommand;
        public MvvmCross.Commands.IMvxCommand CheckUpdateCommand
        {
            // The command is created on first access and cached, so bindings always receive the
            // same instance.
            get => _checkUpdateCommand ?? (_checkUpdateCommand = new MvvmCross.Commands.MvxCommand(CheckUpdateCommandAction));
        }

        private MvvmCross.Commands.MvxCommand _openFeedbackWindowCommand;
        public MvvmCross.Commands.IMvxCommand OpenFeedbackWindowCommand
        {
            get => _openFeedbackWindowCommand ?? (_openFeedbackWindowCommand = new MvvmCross.Commands.MvxCommand(OpenFeedbackWindowCommandAction));
        }

        #endregion

        public AboutViewModel(garriTra.Models.Session.IClient client)
        {
            _client = client;

            // The logo bitmap is written as a PNG to a new file path, so UrlIconModel can refer to
            // it by path; each construction writes another file.
            string logoFile = FileHelper.GetRandomFilePath(".png");

            Properties.Resources.RibbonButtonAbout_Image.Save(logoFile, ImageFormat.Png);

            _aboutModel = new AboutModel(
                Resources.AboutWindow_SupportUrl,
                Resources.AboutWindow_FeedbackUrl,
                new ObservableCollection<Models.Http.Response.Body.SocialIconModel>(),
                Resources.AboutWindow_Copyright,
                new WebsiteModel(Resources.AboutWindow_WebsiteTitle, "https://www.product.example"),
                new garriTra.Models.Session.Logo(
                    new UrlIconModel(logoFile),
                    new PathIconModel(System.Windows.Media.Geometry.Parse(Resources.AboutWindow_LogoDataText), System.Windows.Media.Colors.Transparent)
                ),
                Resources.AboutWindow_Slogan);
            // Assigned to the field rather than to About, so no change notifications are raised
            // during construction.
            _about = _aboutModel;
        }

        public async override Task InitializeViewModel()
        {
            IMetroMvxWpfViewPresenter viewPresenter = Mvx.IoCProvider.Resolve<IMetroMvxWpfViewPresenter>();
            // If the helper returns null, the null-conditional leaves RootWindow null; a non-null
            // result of any other type makes the cast throw.
            RootWindow = ((HWndView<Window, MetroMvxWindowPresentationAttribute>)HWndViewsHelper.GetHWndWindow(viewPresenter, this))?.View;

            if (RootWindow != null)
            {
                // Removing the handler before adding it keeps a single subscription even if
                // InitializeViewModel runs again for the same window.
                RootWindow.MouseLeftButtonDown -= RootWindow_MouseLeftButtonDown;
                RootWindow.MouseLeftButtonDown += RootWindow_MouseLeftButtonDown;
            }

            try
            {
                // Any exception from this call is caught below, and the dialog then shows the
                // resource-built model instead.
                garriTra.Models.Session.IAbout about = await _client.GetAbout(CancellationToken.None);

                About = about;
            }
            catch (Exception)
            {
                About = _aboutModel;
            }

            // The try above covers only GetAbout; the update query below runs after it whether
            // GetAbout succeeded or failed.
            IsCheckingUpdate = true;
            CheckUpdateText = Resources.AboutWindow_CheckingForUpdates;

            garriTra.Models.Session.IUpdate update = await _client.GetLatestPackage();
            // Storing the result on the client makes it readable by anything else that holds the
            // same client.
            _client.Update = update;

            IsCheckingUpdate = false;
            // Compared with ProductInfos.Version; when a newer version exists the text invites the
            // user to check, otherwise it says the product is already up to date.
            HasNewVersion = update.HasNewVersion(ProductInfos.Version);
            CheckUpdateText = HasNewVersion ? Resources.AboutWindow_CheckForUpdates : Resources.AboutWindow_UpToDateAlready;

            if (HasNewVersion)
            {
                // A newer version opens the check-update window without a click; because the
                // action is async void, initialization does not wait for that window.
                CheckUpdateCommandAction();
            }
        }

        public override Task FinalizeViewModel()
        {
            if (RootWindow != null)
            {
                // Detaching here stops the window from calling back into this view model once it
                // is finalized.
                RootWindow.MouseLeftButtonDown -= RootWindow_MouseLeftButtonDown;
            }

            return base.FinalizeViewModel();
        }

        private void OpenFeedbackWindowCommandAction()
        {
            var navigationService = MvvmCross.Mvx.IoCProvider.Resolve<IMvxNavigationService>();
            // Opens the feedback window, whose view asks the presenter to show it modally.
            navigationService?.Navigate<FeedbackViewModel>();
        }
        private async void CheckUpdateCommandAction()
        {
            bool result = await MvvmCross.Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<CheckUpdateViewModel>();
        }

        private void RootWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // For a Window, GetWindow returns the window itself; DragMove needs the left button
            // held down, and this event guarantees that.
            Window window = Window.GetWindow(RootWindow);
            window?.DragMove();
        }
    }
}
