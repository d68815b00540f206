/*
 * Hosts the login, sign-up and forgot-password child view models in one flyout and keeps exactly
 * the assigned child open through CurrentViewModel. The constructor reads the last saved login
 * setting, creates the login child and opens it. InitializeViewModelAsync finds the hosting window
 * and then loads the single sign-on providers, flagging the one that matches the saved account
 * type. Opening the embedded browser saves the window size, forces a fixed size and starts client
 * message listening. Closing it, including through FinalizeViewModel, restores the saved size and
 * stops listening.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using DryIoc;
using garriTra.Client.Helpers;
using garriTra.Client.Models;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Client.Properties;
using garriTra.Controls.Models;
using garriTra.Helpers.SettingsHelper;
using garriTra.Helpers.WindowHelper;
using garriTra.IoC;
using garriTra.Models.Helpers;
using garriTra.Models.Plugin;
using garriTra.Models.Session;

namespace garriTra.Client.ViewModels.Login
{
    public class LoginOrSignUpViewModel : MetroFlyoutModel
    {
        #region Private Fields

        /// <summary>
        /// Fixed window size forced while the embedded browser is open, so the login page is shown
        /// in a known frame.
        /// </summary>
        private static readonly Size _loginSize = new Size(800, 600);
        private readonly IClient _client;
        private IMetroFlyoutModel _currentViewModel;
        private ForgotPasswordViewModel _forgotPasswordViewModel;
        private bool _isShowAdvertisement;
        private bool _isWebBrowserOpen;
        private LoginViewModel _loginViewModel;
        private SignUpViewModel _signUpViewModel;
        private ObservableCollection<SingleSignOnModel> _singleSignOns;
        private string _webBrowserLink;
        private Window _window;
        /// <summary>
        /// Size captured when the browser opens, used to undo the forced size; stays null until the
        /// first open or when no window was found.
        /// </summary>
        private Size? _windowSize;
        /// <summary>
        /// Read once in the constructor and never reassigned; its AccountType picks which sign-on
        /// entry is marked common.
        /// </summary>
        private readonly LoginSetting _lastLoginSetting;

        #endregion Private Fields

        #region Public Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LoginOrSignUpViewModel(IContainer container, IClient client) : base(null)
        {
            _client = client;
            Header = Resources.Login_Title;
            ViewType = typeof(LoginOrSignUpViewModel);

            // Deserializes the JSON stored under the "UserLastLoginSetting" key of the application
            // settings.
            _lastLoginSetting =
                SettingsHelper.GetJsonSetting<LoginSetting>(Settings.Default, "UserLastLoginSetting");

            // The container builds the login child with this flyout as its dialog parent;
            // assigning it as CurrentViewModel then opens it and turns the advertisement on.
            LoginViewModel = container.New<LoginViewModel, IMetroDialogModel>(this);
            CurrentViewModel = LoginViewModel;
        }

        #endregion Public Constructors

        #region Public Properties

        public ObservableCollection<SingleSignOnModel> SingleSignOns
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _singleSignOns;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _singleSignOns, value);
        }

        public LoginSetting LastLoginSetting
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _lastLoginSetting;
        }

        public IMetroFlyoutModel CurrentViewModel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _currentViewModel;

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The outgoing child is closed before the swap so the old and new views are never
                // open together.
                if (_currentViewModel != null)
                {
                    _currentViewModel.IsOpen = false;
                }

                SetProperty(ref _currentViewModel, value);

                // Assigning null closes the previous child but leaves IsShowAdvertisement at its
                // last value.
                if (value == null)
                {
                    return;
                }

                // The advertisement follows the login view only; switching to SignUpViewModel sets
                // it false, and switching back sets it true.
                IsShowAdvertisement = value == LoginViewModel;
                value.IsOpen = true;
            }
        }

        public LoginViewModel LoginViewModel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _loginViewModel;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set => SetProperty(ref _loginViewModel, value);
        }

        public SignUpViewModel SignUpViewModel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _signUpViewModel;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _signUpViewModel, value);
        }

        public ForgotPasswordViewModel ForgotPasswordViewModel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _forgotPasswordViewModel;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _forgotPasswordViewModel, value);
        }

        public string WebBrowserLink
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _webBrowserLink;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _webBrowserLink, value);
        }

        public bool IsWebBrowserOpen
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _isWebBrowserOpen;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // SetProperty returns false for an unchanged value. Returning here keeps a second
                // "true" from recapturing the size, which would overwrite the saved size with
                // 800x600 and lose the user's size.
                if (!SetProperty(ref _isWebBrowserOpen, value))
                {
                    return;
                }

                if (value)
                {
                    // The current size must be saved before the forced size is applied, or closing
                    // could not restore it.
                    _windowSize = _window?.GetWindowSize();
                    _window.RestoreWindowSize(_loginSize);
                    _client.StartListenMessage();
                }
                else
                {
                    // Without a saved size the window simply keeps its current dimensions.
                    if (_windowSize.HasValue)
                    {
                        _window.RestoreWindowSize(_windowSize.Value);
                    }

                    _client.StopListenMessage();
                }
            }
        }

        public bool IsShowAdvertisement
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _isShowAdvertisement;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _isShowAdvertisement, value);
        }

        #endregion Public Properties

        #region Public Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override async Task InitializeViewModelAsync()
        {
            // Resolves the WPF window that hosts this view model's RadWindow; IsWebBrowserOpen
            // resizes this window, so it is stored before any browser toggle.
            _window = Window.GetWindow(DialogParentHelper.GetRadWindow(ThisViewModel));
            await GetSingleSignOnsAsync();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void FinalizeViewModel()
        {
            // Going through the property runs the close path, restoring the saved size and
            // stopping message listening if the browser was open.
            IsWebBrowserOpen = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task GetSingleSignOnsAsync()
        {
            var result = await _client.GetSingleSignOns();
            SingleSignOns =
                result.Items;
            // Only the first provider whose Id equals the saved AccountType is flagged; with no
            // match every entry keeps its IsCommon value.
            var target = SingleSignOns.FirstOrDefault(e => e.Id == LastLoginSetting.AccountType);
            if (target != null)
            {
                target.IsCommon = true;
            }
        }

        #endregion Public Methods
    }
}
