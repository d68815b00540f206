/*
 * Runs a flyout that moves an account's binding from an old user name to a new one. Two
 * VerificationViewModels each request a code through the host's client: the old one for
 * OldUserName with ChangeBinding1, the new one for NewUserName with ChangeBinding2. Submitting
 * hands the change call to the dialog helper along with a prompt text. That call carries the new
 * name and both codes; the flyout then closes and a success message follows. Subclasses only
 * choose the account type and the texts.
 */
using System;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using garriTra.Client.Helpers;
using garriTra.Client.ViewModels.Common;
using garriTra.Client.Web;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Models.Plugin;
using garriTra.Models.User.Account;
using garriTra.Models.User.Login;
using garriTra.Models.User.Signup;
using MahApps.Metro.Controls.Dialogs;
using garriTra.Client.Properties;

namespace garriTra.Client.ViewModels.Account
{
    public abstract class ChangeBindingViewModel : MetroFuncFlyoutModel
    {
        private string _newUserName;
        private VerificationViewModel _newVerification;
        private string _oldUserName;
        private VerificationViewModel _oldVerification;
        private RelayCommand _submitCommand;

        protected ChangeBindingViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host,
            IMetroDialogModel viewModel)
            : base(dialogCoordinator, host, viewModel)
        {
            // Subclasses keep this view type, so email and phone share one view.
            ViewType = typeof (Views.Account.ChangeBindingView);

            //
            // Initialize
            //
            _oldVerification = new VerificationViewModel(
                dialogCoordinator, host, SendOldVerificationCode, viewModel);
            // Each verification model gets its own send delegate, so the old and new codes are
            // requested for different operations and user names.
            _newVerification = new VerificationViewModel(
                dialogCoordinator, host, SendNewVerificationCode, viewModel);
        }

        /// <summary>
        /// The web client of the host the flyout was opened for.
        /// </summary>
        protected garriTra.Models.Session.IClient Client => Host?.Client;

        /// <summary>
        /// Supplied by subclasses and sent with every request, so email and phone share this whole
        /// flow.
        /// </summary>
        public abstract AccountType AccountType { get; }

        /// <summary>
        /// Operation tag for the code sent to the current binding; the new binding uses
        /// ChangeBinding2.
        /// </summary>
        public AccountOperation OldAccountOperation
        {
            get { return AccountOperation.ChangeBinding1; }
        }

        public abstract string OldUserNameWatermark { get; }

        public string OldUserName
        {
            get { return _oldUserName; }
            set { Set(() => OldUserName, ref _oldUserName, value); }
        }

        public VerificationViewModel OldVerification
        {
            get { return _oldVerification; }
            set { Set(() => OldVerification, ref _oldVerification, value); }
        }

        public AccountOperation NewAccountOperation
        {
            get { return AccountOperation.ChangeBinding2; }
        }

        public abstract string NewUserNameWatermark { get; }

        public string NewUserName
        {
            get { return _newUserName; }
            set { Set(() => NewUserName, ref _newUserName, value); }
        }

        public VerificationViewModel NewVerification
        {
            get { return _newVerification; }
            set { Set(() => NewVerification, ref _newVerification, value); }
        }

        public RelayCommand SubmitCommand
        {
            // Created once on first access. CanSubmit always returns true, so the command never
            // disables itself while fields are empty.
            get { return _submitCommand ?? (_submitCommand = new RelayCommand(ChangeBindingAsync, CanSubmit)); }
        }

        public override void InitializeViewModel()
        {
        }

        public override void FinalizeViewModel()
        {
        }

        /// <summary>
        /// The change request sends only NewAccountOperation and the new user name; the old side is
        /// identified by OldVerification.Code alone. The prompt is built with string.Format, so
        /// AccountType.Email appears as "Email".
        /// </summary>
        private async void ChangeBindingAsync()
        {
            await DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(
                DialogCoordinator, ThisViewModel, async () =>
                {
                    //
                    // Invoke change binding
                    //
                    await Client.ChangeBinding(
                        NewAccountOperation,
                        AccountType,
                        NewUserName,
                        OldVerification.Code,
                        NewVerification.Code);

                    //
                    // Finalize change binding
                    //
                    IsOpen = false;

                    // Shown after IsOpen is set to false, so the success message appears once the
                    // flyout has been asked to close.
                    await DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(
                        DialogCoordinator, ThisViewModel,
                        garriTra.Controls.Properties.Resources.lorneRix, 
                        garriTra.Controls.Properties.Resources.ModifiedSuccessfully);
                }, 
                string.Format(Resources.Binding_PrimaryQuestion, AccountType));
        }

        private bool CanSubmit()
        {
            return true;
        }

        /// <summary>
        /// Reads OldUserName when the code is requested, so whatever is typed at that moment is
        /// used; changing it later is not rechecked here.
        /// </summary>
        private async Task<SendCodeResponseModel> SendOldVerificationCode()
        {
            return await Client.SendCode(OldAccountOperation, AccountType, OldUserName);
        }

        private async Task<SendCodeResponseModel> SendNewVerificationCode()
        {
            // The new code is requested with ChangeBinding2 for the value in NewUserName.
            return await Client.SendCode(NewAccountOperation, AccountType, NewUserName);
        }
    }
}
