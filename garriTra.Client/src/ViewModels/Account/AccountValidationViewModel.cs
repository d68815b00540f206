/*
 * Base view model for a flyout in which the user requests a verification code for a user name and
 * then submits a new password with that code. The constructor gives a VerificationViewModel a
 * callback that asks the client for a code using the subclass's operation, account type and
 * current user name. The submit command later sends the same operation and type, with the code
 * held by that view model, the two typed passwords and the protocol flag. Subclasses fix the
 * operation, labels and which fields are editable or visible; on success a message is shown and
 * the flyout closes.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Command;
using garriTra.Client.Helpers;
using garriTra.Client.ViewModels.Common;
using garriTra.Client.Web;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Controls.Properties;
using garriTra.Models.Plugin;
using garriTra.Models.User.Account;
using garriTra.Models.User.Login;
using garriTra.Models.User.Signup;
using MahApps.Metro.Controls.Dialogs;

namespace garriTra.Client.ViewModels.Account
{
    public abstract class AccountValidationViewModel : MetroFuncFlyoutModel
    {
        protected AccountValidationViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel)
            : base(dialogCoordinator, host, viewModel)
        {
            // Every derived dialog uses the same view; subclasses change only the labels and flags
            // it binds to.
            ViewType = typeof(Views.Account.NewBindingView);

            // The callback reads AccountOperation, AccountType and UserName when a code is
            // requested, not at construction, so it uses the user name entered by then.
            VerificationViewModel = new VerificationViewModel(dialogCoordinator, host, async () =>
            {
                return await Client.SendCode(AccountOperation, AccountType, UserName);

            }, viewModel);
        }

        /// <summary>
        /// The web client of the host the dialog was opened for.
        /// </summary>
        protected garriTra.Models.Session.IClient Client => Host?.Client;

        public abstract AccountOperation AccountOperation { get; }

        public abstract AccountType AccountType { get; }

        public abstract string UserNameWatermark { get; }

        public abstract string SubmitButtonDisplay { get; }

        public abstract bool IsProtocolVisible { get; }

        public abstract bool IsUserNameEditable { get; }

        public string UserName
        {
            get => _userName;
            set => Set(() => UserName, ref _userName, value);
        }

        public VerificationViewModel VerificationViewModel
        {
            get => _verificationViewModel;
            set => Set(() => VerificationViewModel, ref _verificationViewModel, value);
        }

        /// <summary>
        /// The setter raises CanExecuteChanged only when Set reports a real change, which
        /// re-evaluates whether the submit button is enabled.
        /// </summary>
        public bool IsProtocolAgreed
        {
            get => _isProtocolAgreed;
            set
            {
                if (Set(() => IsProtocolAgreed, ref _isProtocolAgreed, value))
                {
                    SubmitCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public override void InitializeViewModel()
        {
        }

        public override void FinalizeViewModel()
        {
        }

        /// <summary>
        /// Created once, on first access. It acts only when the view passes exactly two PasswordBox
        /// controls, password first and confirmation second; any other parameter does nothing and
        /// nothing is sent. It can run only while IsProtocolAgreed is true.
        /// </summary>
        public RelayCommand<object[]> SubmitCommand => _submitCommand ?? (_submitCommand = new RelayCommand<object[]>(async e =>
        {
            if (e != null && e.Length == 2 && e.All(x => x is PasswordBox))
            {
                var password = ((PasswordBox)e[0]).Password;
                var confirmPassword = ((PasswordBox)e[1]).Password;

                await DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(DialogCoordinator, ThisViewModel, async () =>
                {
                    // Uses the same operation and account type as the code request, so the code is
                    // submitted for the operation it was requested for.
                    await Client.NewBinding(AccountOperation, AccountType, UserName, VerificationViewModel.Code, password,
                        confirmPassword, IsProtocolAgreed);

                    await DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(DialogCoordinator, ThisViewModel, Resources.lorneRix,
                        Resources.ModifiedSuccessfully);

                    // Reached only if the binding call and the success message both complete
                    // without throwing, so a failed submit leaves the flyout open.
                    IsOpen = false;

                }, Resources.Submit);
            }

        }, e => IsProtocolAgreed));

        /// <summary>
        /// Starts true, so submit is enabled without any user action in subclasses that hide the
        /// protocol agreement.
        /// </summary>
        private bool _isProtocolAgreed = true;
        private string _userName;
        private VerificationViewModel _verificationViewModel;
        private RelayCommand<object[]> _submitCommand;
    }
}
