using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight.Command;
using garriTra.Client.Device;
using garriTra.Client.Models;
using garriTra.Client.Properties;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Helpers.ImageHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Models.Plugin;
using garriTra.Models.User.Login;
using MahApps.Metro.Controls.Dialogs;

namespace garriTra.Client.ViewModels.Login
{
    /// <summary>
    ///     Class MultiLoginViewModel.
    /// </summary>
    /// <seealso cref="garriTra.Controls.Models.MetroFuncDialogModel" />
    public abstract class MultiLoginViewModel : MetroFuncDialogModel
    {
        private string background;
        private GalaSoft.MvvmLight.Command.RelayCommand forgetPasswordCommand;
        private bool isRememberMe;
        private GalaSoft.MvvmLight.Command.RelayCommand<PasswordBox> loadedCommand;
        private GalaSoft.MvvmLight.Command.RelayCommand<PasswordBox> loginCommand;
        private string userName;

        /// <summary>
        ///     Initializes a new instance of the
        ///     <see cref="MultiLoginViewModel" /> class.
        /// </summary>
        /// <param name="dialogCoordinator">The dialog coordinator.</param>
        /// <param name="host">The host.</param>
        /// <param name="viewModel">The view model.</param>
        protected MultiLoginViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host,
            IMetroDialogModel viewModel) : base(dialogCoordinator, host, viewModel)
        {
        }

        /// <summary>Gets the type of the user.</summary>
        /// <value>The type of the user.</value>
        public abstract UserType UserType { get; }

        /// <summary>Gets the user name.</summary>
        /// <value>The user name.</value>
        public string UserName
        {
            get { return userName; }
            // Set raises PropertyChanged only when the value actually changes.
            set { Set(() => UserName, ref userName, value); }
        }

        /// <summary>Gets a value indicating whether this instance is remember
        /// me.</summary>
        /// <value><c>true</c> if this instance is remember me; otherwise,
        /// <c>false</c>.</value>
        public bool IsRememberMe
        {
            get { return isRememberMe; }
            set { Set(() => IsRememberMe, ref isRememberMe, value); }
        }

        /// <summary>Gets the forget password command.</summary>
        /// <value>The forget password command.</value>
        public GalaSoft.MvvmLight.Command.RelayCommand ForgetPasswordCommand => forgetPasswordCommand ??
            (forgetPasswordCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
            {
                // A new recovery dialog is created on each invocation and replaces the one held by
                // the login view model.
                var viewModel =
                    new ForgotPasswordViewModel(DialogCoordinator, Host, ThisViewModel)
                    {
                        IsOpen = true
                    };
                if (UserType == UserType.Enterprise)
                {
                    // Enterprise accounts skip the default recovery view and go straight to
                    // recovery by email.
                    viewModel.CurrentViewModel = viewModel.ChangePasswordByEmailViewModel;
                }

                ((LoginViewModel) ThisViewModel).ForgotPasswordViewModel = viewModel;
            }));

        /// <summary>Gets the default background.</summary>
        /// <value>The default background.</value>
        public abstract BitmapSource DefaultBackground { get; }

        /// <summary>Gets or sets the background.</summary>
        /// <value>The background.</value>
        public string Background
        {
            get { return background; }
            set { Set(() => Background, ref background, value); }
        }

        /// <summary>Gets the loaded command.</summary>
        /// <value>The loaded command.</value>
        public GalaSoft.MvvmLight.Command.RelayCommand<PasswordBox> LoadedCommand => loadedCommand ??
            (loadedCommand = new GalaSoft.MvvmLight.Command.RelayCommand<PasswordBox>(e =>
            {
                // This assumes ThisViewModel is a LoginViewModel; any other type throws
                // InvalidCastException here.
                var loginSetting = ((LoginViewModel) ThisViewModel).LastLoginSetting;
                IsRememberMe = loginSetting.IsRememberMe;

                // With remember-me off, the name and password fields keep whatever they already
                // hold.
                if (!IsRememberMe)
                    return;

                // Only one login setting is stored, tagged with its user type. A view model of a
                // different user type takes the remember-me flag but does not prefill the name or
                // password.
                if (UserType != loginSetting.UserType)
                    return;

                UserName = loginSetting.UserName;
                try
                {
                    // Any decryption failure is swallowed. The user name stays filled in, but the
                    // password box is left as it was, so the user has to retype the password.
                    var decryptedPassword = Encrypt.DecryptStringToString(loginSetting.Password, Settings.Default.Key);
                    e.Password = decryptedPassword;
                }
                catch (Exception)
                {
                }
            }));

        /// <summary>Gets the login command.</summary>
        /// <value>The login command.</value>
        public GalaSoft.MvvmLight.Command.RelayCommand<PasswordBox> LoginCommand => loginCommand ??
            (loginCommand = new GalaSoft.MvvmLight.Command.RelayCommand<PasswordBox>(async e =>
            {
                // The password is read from the PasswordBox once, before the dialog helper awaits,
                // and that same value is used for both the sign-in and the encryption.
                var password = e.Password;
                await DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(DialogCoordinator, ThisViewModel,
                    async () =>
                    {
                        // Credentials are saved only after this call returns. If the sign-in
                        // throws, the stored setting is left unchanged and nothing new is
                        // remembered.
                        await ((Web.Client) Client).LoginWithPassword(userName: UserName,
                            password: password,
                            userType: UserType,
                            userSource: UserSource.GarriTra);

                        // The password is encrypted with the same Settings.Default.Key that
                        // LoadedCommand uses to decrypt it. Changing the key makes any stored
                        // password unreadable.
                        var encryptPassword = Encrypt.EncryptStringToString(password, Settings.Default.Key);
                        // When remember-me is off, an empty LoginSetting is saved instead. This
                        // overwrites any earlier stored name and password, so unticking the box
                        // removes them at the next successful sign-in.
                        var loginSetting = IsRememberMe
                            ? new LoginSetting(UserType, UserName, encryptPassword, IsRememberMe)
                            : new LoginSetting();
                        SettingsHelper.SaveJsonSetting(Settings.Default, nameof(LoginSetting), loginSetting);
                    });
            }));

        /// <summary>Initializes the view model.</summary>
        public override void InitializeViewModel()
        {
        }

        /// <summary>Finalizes the view model.</summary>
        public override void FinalizeViewModel()
        {
        }
    }

    /// <summary>
    ///     Class PersonLoginViewModel.
    /// </summary>
    /// <seealso cref="MultiLoginViewModel" />
    public class PersonLoginViewModel : MultiLoginViewModel
    {
        private readonly UserType _userType;
        private readonly BitmapSource defaultBackground;
        private GalaSoft.MvvmLight.Command.RelayCommand<LoginMethodModel> loginWithSocialCommand;
        private GalaSoft.MvvmLight.Command.RelayCommand signUpCommand;

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="PersonLoginViewModel">PersonLoginViewModel</see>
        /// class.
        /// </summary>
        /// <param name="dialogCoordinator">The dialog coordinator.</param>
        /// <param name="host">The host.</param>
        /// <param name="viewModel">The view model.</param>
        public PersonLoginViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host,
            IMetroDialogModel viewModel) : base(dialogCoordinator, host, viewModel)
        {
            // The image is converted once per instance, so reading DefaultBackground repeatedly
            // does not redo the conversion.
            defaultBackground = BitmapImageHelper.BitmapImageFromDrawing(Resources.PersonalBackground);
        }

        /// <summary>Gets the type of the user.</summary>
        /// <value>The type of the user.</value>
        public override UserType UserType => _userType;

        /// <summary>Gets the default background.</summary>
        /// <value>The default background.</value>
        public override BitmapSource DefaultBackground => defaultBackground;

        /// <summary>Gets the login with social command.</summary>
        /// <value>The login with social command.</value>
        public GalaSoft.MvvmLight.Command.RelayCommand<LoginMethodModel> LoginWithSocialCommand => loginWithSocialCommand ??
            (loginWithSocialCommand = new GalaSoft.MvvmLight.Command.RelayCommand<LoginMethodModel>(e =>
            {
                // Unlike the other commands, this one does nothing instead of throwing when the
                // owner is not a LoginViewModel.
                if (!(ThisViewModel is LoginViewModel viewModel))
                    return;

                // The browser is opened before its link is set, and the link comes from the client
                // for the chosen login method.
                viewModel.IsWebBrowserOpen = true;
                viewModel.WebBrowserLink = ((Web.Client) Client).GetSocialLink(e.Link);
            }));

        /// <summary>Gets the sign up command.</summary>
        /// <value>The sign up command.</value>
        public GalaSoft.MvvmLight.Command.RelayCommand SignUpCommand => signUpCommand ??
            (signUpCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
            {
                // As with password recovery, each sign-up request creates a new dialog and
                // replaces the previous one.
                var viewModel =
                    new SignUpViewModel(DialogCoordinator, Host, ThisViewModel)
                    {
                        IsOpen = true
                    };
                ((LoginViewModel) ThisViewModel).SignUpViewModel = viewModel;
            }));
    }
}
