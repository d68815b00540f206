/*
 * Drives a four-page sign-up wizard shown in a flyout: initialization, verification code, password
 * confirmation and success. InitializeViewModel builds one child view model per page through the
 * container. The wizard's page-changing command is intercepted so that each forward move first
 * runs the current page's GoToNext. Only after that call finishes does NextCommandCore advance
 * SelectedPageIndex, and _flag lets that programmatic change through. Cancel and Finish both
 * return the hosting parent to its login view.
 */
using DryIoc;
using garriTra.Client.Properties;
using garriTra.Client.ViewModels.Wizard;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.IoC;
using garriTra.Models.Plugin;
using Prism.Commands;
using Prism.Regions;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Interop;
using Telerik.Windows.Controls.Wizard;
using SelectedPageChangingEventArgs = Telerik.Windows.Controls.SelectedPageChangingEventArgs;

namespace garriTra.Client.ViewModels.Login {
    public class SignUpViewModel : MetroFlyoutModel {
        private readonly IContainer container;
        private DelegateCommand _cancelCommand;
        private DelegateCommand _finishCommand;
        private DelegateCommand<SelectedPageChangingEventArgs> _selectionChangingCommand;
        #region garriTra Constructor

        public SignUpViewModel(IMetroDialogModel viewModel, IContainer container)
            : base(viewModel) {
            this.container = container;
            Header = Resources.SignUp;
        }

        #endregion

        #region Public Properties

        private int _selectedPageIndex;
        public int SelectedPageIndex {
            get => _selectedPageIndex;
            set => SetProperty(ref _selectedPageIndex, value);
        }

        /// <summary>
        /// Commands are built on first access and cached, so every binding gets the same instance.
        /// </summary>
        public DelegateCommand FinishCommand =>
            _finishCommand ?? (_finishCommand = new DelegateCommand(FinishCommandExecuted));

        public DelegateCommand CancelCommand =>
            _cancelCommand ?? (_cancelCommand = new DelegateCommand(CancelCommandExecuted));

        private string _uid;
        public string UId {
            get => _uid;
            set => SetProperty(ref _uid, value);
        }

        public DelegateCommand<SelectedPageChangingEventArgs> SelectionChangingCommand =>
            _selectionChangingCommand ?? (_selectionChangingCommand =
                new DelegateCommand<SelectedPageChangingEventArgs>(SelectionChangingCommandExecuted));

        private UserInitializationProtocolViewModel _userInitializationViewModel;
        public UserInitializationProtocolViewModel UserInitializationViewModel {
            get => _userInitializationViewModel;
            set => SetProperty(ref _userInitializationViewModel, value);
        }
        private VerificationCodeViewModel _verificationCodeViewModel;
        public VerificationCodeViewModel VerificationCodeViewModel {
            get => _verificationCodeViewModel;
            set => SetProperty(ref _verificationCodeViewModel, value);
        }
        private PasswordConfirmationViewModel _passwordConfirmationViewModel;
        public PasswordConfirmationViewModel PasswordConfirmationViewModel {
            get => _passwordConfirmationViewModel;
            set => SetProperty(ref _passwordConfirmationViewModel, value);
        }
        private SuccessViewModel _signUpSuccessViewModel;
        public SuccessViewModel SignUpSuccessViewModel {
            get => _signUpSuccessViewModel;
            set => SetProperty(ref _signUpSuccessViewModel, value);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// _flag is true only while NextCommandCore changes SelectedPageIndex itself, so the
        /// handler below lets that page change through.
        /// </summary>
        private bool _flag;
        private async void SelectionChangingCommandExecuted(SelectedPageChangingEventArgs e) {
            // Backward moves and page changes made by NextCommandCore pass untouched. A forward
            // move is cancelled so the wizard stays on the current page until that page's own step
            // has finished. Any other direction is not cancelled but still runs the step.
            if (_flag || e.Direction == WizardDirection.Backward) return;
            if (e.Direction == WizardDirection.Forward) {
                e.Cancel = true;
            }

            // NextCommandCore is handed to the dialog coordinator together with a failure message.
            // Because the wizard's own change was cancelled, the page only advances if
            // NextCommandCore reaches its index increment.
            await DialogCoordinator.ShowSimpleMessageAsync(ThisViewModel, NextCommandCore, "fail to execute next command");
        }
        private void CancelCommandExecuted() {
            NavigateToLogin();
        }
        private void FinishCommandExecuted() {
            NavigateToLogin();
        }

        /// <summary>
        /// ThisViewModel is the parent that hosts this flyout. The cast throws InvalidCastException
        /// if it is not a LoginOrSignUpViewModel.
        /// </summary>
        private void NavigateToLogin() {
            var v = (LoginOrSignUpViewModel)(object)ThisViewModel;
            v.CurrentViewModel = v.LoginViewModel;
        }

        private async Task NextCommandCore() {
            // Each case opens the next page's view model before awaiting the current page's
            // GoToNext, and closes the current one afterwards. If GoToNext throws, the rest of the
            // method is skipped: the current page stays open and the index is not advanced. An
            // index outside 0 to 2 skips the switch and just advances, so 3 becomes 4.
            switch (SelectedPageIndex) {
                case 0:
                    VerificationCodeViewModel.IsOpen = true;
                    await UserInitializationViewModel.GoToNext();
                    UserInitializationViewModel.IsOpen = false;
                    break;
                case 1:
                    PasswordConfirmationViewModel.IsOpen = true;
                    await VerificationCodeViewModel.GoToNext();
                    VerificationCodeViewModel.IsOpen = false;
                    break;
                case 2:
                    await PasswordConfirmationViewModel.GoToNext();
                    PasswordConfirmationViewModel.IsOpen = false;
                    break;
            }
            _flag = true;
            SignUpSuccessViewModel.IsOpen = true;
            SelectedPageIndex++;
            // The flag is lowered right after the increment, so the next user-driven forward move
            // is intercepted again.
            _flag = false;
        }

        #endregion

        #region Initialize & Finalize ViewModel methods

        public override void InitializeViewModel() {
            UserInitializationViewModel =
                container.New<UserInitializationProtocolViewModel, IMetroDialogModel>(ThisViewModel);
            // Only the first page starts open; NextCommandCore opens each later page one step
            // ahead.
            UserInitializationViewModel.IsOpen = true;
            VerificationCodeViewModel =
                container.New<SignUpVerificationViewModel, IMetroDialogModel>(ThisViewModel);
            PasswordConfirmationViewModel = container.New<SignUpPasswordConfirmViewModel, IMetroDialogModel>(ThisViewModel);
            SignUpSuccessViewModel =
                container.New<SuccessViewModel, IMetroDialogModel>(ThisViewModel);
        }

        public override void FinalizeViewModel() {
            // The null checks cover a finalize call made before InitializeViewModel has created
            // the children.
            UserInitializationViewModel?.FinalizeViewModel();
            VerificationCodeViewModel?.FinalizeViewModel();
            PasswordConfirmationViewModel?.FinalizeViewModel();
            SignUpSuccessViewModel?.FinalizeViewModel();
        }

        #endregion
    }
}
