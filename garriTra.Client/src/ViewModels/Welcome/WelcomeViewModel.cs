/*
 * Drives a welcome dialog that shows four fixed pages of image, title and description, and ends by
 * asking the user to log in. InitializeViewModel tracks whether a user is signed in through the
 * client's UserChanged event and hooks the hosting window's Closed event; FinalizeViewModel undoes
 * both subscriptions. The login command and the closing of the window both go through
 * LoginAndClose. LoginAndClose starts a login only when nobody is logged in, then closes the
 * window.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Media.Imaging;
using garriTra.Client.Properties;
using garriTra.Controls.Models;
using garriTra.Helpers.ImageHelper;
using garriTra.Models.Event;
using garriTra.Models.Helpers;
using garriTra.Models.Plugin;
using garriTra.Models.Session;
using Prism.Commands;
using Telerik.Windows.Controls;

namespace garriTra.Client.ViewModels.Welcome
{
    public class WelcomeViewModel : MetroDialogModel
    {
        #region Declarations

        private readonly IClient _client;
        private bool _isLoggedIn;
        private DelegateCommand _loginCommand;
        private ObservableCollection<WelcomePageModel> _welcomePages;
        private RadWindow _window;

        #endregion

        public WelcomeViewModel(IMetroDialogModel viewModel, IClient client)
            : base(viewModel)
        {
            _client = client;

            Header = Resources.Welcome_Title;
            ViewType = typeof (ViewModels.Welcome.WelcomeViewModel);
            // Page order here is display order, and each page's bitmap is converted when its page
            // model is built.
            WelcomePages = new ObservableCollection<WelcomePageModel>
            {
                new WelcomePageModel(Resources.Welcome_Page1, Resources.Welcome_FreeAccessibility, Resources.Welcome_FreeAccessibilityDescription),
                new WelcomePageModel(Resources.Welcome_Page2, Resources.Welcome_QuickStart, Resources.Welcome_QuickStartDescription),
                new WelcomePageModel(Resources.Welcome_Page3, Resources.Welcome_OneClickOptimization, Resources.Welcome_OneClickOptimizationDescription),
                new WelcomePageModel(Resources.Welcome_Page4, Resources.Welcome_InstantImprovement, Resources.Welcome_InstantImprovementDescription)
            };
        }

        public ObservableCollection<WelcomePageModel> WelcomePages
        {
            get { return _welcomePages; }
            set { SetProperty(ref _welcomePages, value); }
        }

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public DelegateCommand LoginCommand => _loginCommand ?? (_loginCommand = new DelegateCommand(() => OnLogin()));

        public bool IsLoggedIn
        {
            get { return _isLoggedIn; }
            set { SetProperty(ref _isLoggedIn, value); }
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // Seeds the flag from the current user; OnUserChanged keeps it current afterwards.
            IsLoggedIn = _client.User != null;
            // Removing the handler before adding it keeps a repeated initialization from
            // subscribing twice.
            _client.UserChanged -= OnUserChanged;
            _client.UserChanged += OnUserChanged;

            // The window is kept so that FinalizeViewModel can unhook Closed and LoginAndClose can
            // close it.
            _window = ThisViewModel.GetRadWindow();
            _window.Closed -= OnWindowClosed;
            _window.Closed += OnWindowClosed;
        }

        #region Methods

        private void OnWindowClosed(object sender, EventArgs e)
        {
            LoginAndClose();
        }

        public override void FinalizeViewModel()
        {
            _client.UserChanged -= OnUserChanged;
            // The window is only known after InitializeViewModel has run.
            if (_window != null)
                _window.Closed -= OnWindowClosed;
            base.FinalizeViewModel();
        }

        private void OnLogin()
        {
            LoginAndClose();
        }

        private void OnUserChanged(object sender, PropertyChangedEventArgs<IUser> e)
        {
            IsLoggedIn = e.NewValue != null;
        }

        private void LoginAndClose()
        {
            // A user who is already logged in just sees the dialog close.
            if (!IsLoggedIn)
            {
                _client.Login();
            }
            // The window is null when the view model was never initialized.
            _window?.Close();
        }

        #endregion
    }

    /// <summary>
    /// Immutable data for one welcome page.
    /// </summary>
    public class WelcomePageModel
    {
        private readonly BitmapSource _backgroundImage;
        private readonly string _description;
        private readonly string _title;

        public WelcomePageModel(Bitmap backgroundImage, string title, string description)
        {
            _title = title;
            _description = description;
            // Turns the System.Drawing bitmap into the BitmapSource that BackgroundImage returns,
            // once at construction.
            _backgroundImage = backgroundImage.ToBitmapSource();
        }

        public BitmapSource BackgroundImage => _backgroundImage;

        public string Title => _title;

        public string Description => _description;
    }
}
