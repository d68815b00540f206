/*
 * Drives the login flyout inside a parent LoginOrSignUpViewModel. InitializeViewModelAsync loads
 * sign-in advertisements, and when the password box loads, area codes and the saved last-login
 * setting are loaded to prefill the account name and password. LoginCommand signs in with the
 * typed password and then saves or clears the remembered credentials under the
 * "UserLastLoginSetting" key. Sign-up and forgot-password swap the parent's CurrentViewModel, and
 * social login opens the parent's web browser. Most commands cast ThisViewModel to
 * LoginOrSignUpViewModel, so this model only works hosted by that parent.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using garriTra.Client.Helpers;
using garriTra.Client.Models;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Helpers.EncryptHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.IoC;
using garriTra.Models.Plugin;
using garriTra.Models.Session;
using Prism.Commands;
using RadPasswordBox = Telerik.Windows.Controls.RadPasswordBox;

namespace garriTra.Client.ViewModels.Login {
    public class LoginViewModel : MetroFlyoutModel {

        /// <summary>
        /// One key both encrypts the password at login and decrypts it at load, so the two must
        /// stay the same or saved passwords can no longer be restored.
        /// </summary>
        private const string PasswordEncryptionKey = "<password-encryption-key>";

        private readonly IClient client;
        private readonly DryIoc.IContainer container;
        private string accountName;
        private IAdvertisements advertisements;
        private IAreaCodes areaCodes;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LoginViewModel(IMetroDialogModel viewModel, DryIoc.IContainer container, IClient client) : base(viewModel) {
            this.container = container;
            this.client = client;

            Header = Properties.Resources.Login_Title;
        }

        public IAreaCodes AreaCodes {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return areaCodes;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                SetProperty(ref areaCodes, value);
            }
        }

        public string AccountName {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return accountName;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                SetProperty(ref accountName, value);
            }
        }

        public bool IsRememberMe {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return isRememberMe;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                SetProperty(ref isRememberMe, value);
            }
        }

        public IAdvertisements Advertisements {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return advertisements;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                SetProperty(ref advertisements, value);
            }
        }

        private bool isRememberMe;

        /// <summary>
        /// Each command is built on first access and cached in its backing field, so bindings reuse
        /// one instance. The view passes the RadPasswordBox itself as the parameter, so the
        /// password is read from and written to the control directly.
        /// </summary>
        public DelegateCommand<RadPasswordBox> PasswordLoadedCommand => passwordLoadedCommand ?? (passwordLoadedCommand = new DelegateCommand<RadPasswordBox>(OnPasswordLoaded));

        public DelegateCommand<RadPasswordBox> LoginCommand => loginCommand ?? (loginCommand = new DelegateCommand<RadPasswordBox>(async (passwordBox) => {
            await this.DialogCoordinator.ShowSimpleProgressAsync(ThisViewModel, string.Empty, global::garriTra.Controls.Properties.Resources.PleaseBePatient, async (_) => {

                var password = passwordBox.Password;
                var accountName = AccountName;

                // The hard cast throws InvalidCastException if the injected IClient is any other
                // implementation. If login throws, the settings below are not written.
                await ((Web.Client)client).LoginWithPassword(accountName, password);

                // Encrypted before the remember-me check, but the result is stored only when
                // IsRememberMe is true.
                var encryptPassword = AesHelper.Encrypt(password, PasswordEncryptionKey);

                // With remember-me off, an empty LoginSetting is saved, which overwrites
                // credentials remembered earlier. With it on, for example, account "a" gives a
                // setting holding "a", the encrypted password and true.
                var lastLoginSetting = IsRememberMe ? new LoginSetting(accountName, encryptPassword, IsRememberMe) : new LoginSetting();

                SettingsHelper.SetJsonSetting(Properties.Settings.Default, "UserLastLoginSetting", lastLoginSetting, false);
            }, "fail to login with password", null);
        }));

        public DelegateCommand<SingleSignOnModel> LoginWithSocialCommand => loginWithSocialCommand ?? (loginWithSocialCommand = new DelegateCommand<SingleSignOnModel>((e) => {

            // Unlike the sign-up and forgot-password commands, this one ignores the call instead
            // of throwing when the parent is some other view model type.
            if (!(ThisViewModel is LoginOrSignUpViewModel thisViewModel)) {
                return;
            }

            thisViewModel.WebBrowserLink = ClientHelper.GetSocialLink(client, e.Url);
            thisViewModel.IsWebBrowserOpen = true;
        }
        ));

        public DelegateCommand SignUpCommand => signUpCommand ?? (signUpCommand = new DelegateCommand(() => {
            var thisViewModel = (LoginOrSignUpViewModel)ThisViewModel;

            // A new SignUpViewModel is resolved on every invocation and given the parent as its
            // dialog model. It is then made current, which replaces this login view in the parent.
            thisViewModel.SignUpViewModel = ContainerHelper.New<SignUpViewModel, IMetroDialogModel>(container, ThisViewModel);
            thisViewModel.CurrentViewModel = thisViewModel.SignUpViewModel;
        }));

        public DelegateCommand ForgetPasswordCommand => forgetPasswordCommand ?? (forgetPasswordCommand = new DelegateCommand(() => {
            var thisViewModel = (LoginOrSignUpViewModel)ThisViewModel;

            thisViewModel.ForgotPasswordViewModel = ContainerHelper.New<ForgotPasswordViewModel, IMetroDialogModel>(container, ThisViewModel);
            thisViewModel.CurrentViewModel = thisViewModel.ForgotPasswordViewModel;
        }));

        public DelegateCommand<IAction> GoToAdvertisementCommand => goToAdvertisementCommand ?? (goToAdvertisementCommand = new DelegateCommand<IAction>(async (e) => await DialogCoordinator.ShowSimpleMessageAsync(ThisViewModel, () => {
            client.HandleAction(e);
        }, "fail to goto advertisement"
        )));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override async Task InitializeViewModelAsync() {
            await base.InitializeViewModelAsync();

            // Loaded once per initialization. The property setter raises change notification so
            // the bound advertisement view updates.
            var advertisements = await ClientHelper.GetSignInAdvertisements(client);
            Advertisements = advertisements;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task LoadAreaCodesAsync() {
            var areaCodes = await ClientHelper.GetAreaCodes(client, default);
            AreaCodes = areaCodes;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void OnPasswordLoaded(RadPasswordBox passwordBox) {
            await DialogCoordinator.ShowSimpleMessageAsync(ThisViewModel, async () => {
                await LoadAreaCodesAsync();

                // LastLoginSetting comes from the parent. When it is null, nothing is prefilled
                // and the area codes stay loaded.
                var lastLoginSetting = ((LoginOrSignUpViewModel)ThisViewModel).LastLoginSetting;

                if (lastLoginSetting == null) {
                    return;
                }

                IsRememberMe = lastLoginSetting.IsRememberMe;

                // When remember-me was off, the flag is restored but the account name and password
                // are left blank.
                if (!IsRememberMe) {
                    return;
                }

                AccountName = lastLoginSetting.AccountName;

                // If decryption throws, the exception is swallowed, so the account name stays
                // filled and the password box keeps its current text.
                try {
                    var password = AesHelper.Decrypt(lastLoginSetting.Password, PasswordEncryptionKey);
                    passwordBox.Password = password;
                }
                catch (Exception) {
                }
            }, "fail to initialize area codes");
        }

        private DelegateCommand<RadPasswordBox> passwordLoadedCommand;
        private DelegateCommand<RadPasswordBox> loginCommand;

        private DelegateCommand<SingleSignOnModel> loginWithSocialCommand;

        private DelegateCommand signUpCommand;

        private DelegateCommand forgetPasswordCommand;

        private DelegateCommand<IAction> goToAdvertisementCommand;
    }
}
