/*
 * Drives a four-page forgot-password wizard inside a flyout. InitializeViewModel builds one child
 * view model per page from the container. The wizard's page-changing event reaches
 * SelectionChangingCommand, which cancels the wizard's own forward move and runs
 * ExecuteNextCommandAsync instead. That method lets the current step do its work before it
 * advances SelectedPageIndex itself. Finish and Cancel both return the owning
 * LoginOrSignUpViewModel to its login view, and FinalizeViewModel tears the child steps down.
 */
using System;
using System.Threading.Tasks;
using garriTra.Client.ViewModels.Wizard;
using garriTra.Client.Properties;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Models.Plugin;
using garriTra.IoC;
using Prism.Commands;
using Telerik.Windows.Controls.Wizard;
using DryIoc;
using Telerik.Windows.Controls;
using garriTra.Controls.Models;

namespace garriTra.Client.ViewModels.Login
{
    public class ForgotPasswordViewModel : MetroFlyoutModel
    {
        /// <summary>
        /// Used only in InitializeViewModel to build the step view models.
        /// </summary>
        private readonly IContainer _container;

        /// <summary>
        /// The dialog model passed here becomes ThisViewModel, which every step shares and which
        /// GoBackToLoginOrSignUpView casts to LoginOrSignUpViewModel.
        /// </summary>
        public ForgotPasswordViewModel(IMetroDialogModel viewModel, IContainer container) : base(viewModel)
        {
            _container = container;
            this.Header = Resources.ForgetPassword;
        }

        private DelegateCommand _cancelCommand;
        private SuccessViewModel _changePasswordSuccessViewModel;
        private DelegateCommand _finishCommand;
        /// <summary>
        /// Set only while ExecuteNextCommandAsync changes SelectedPageIndex, so the page-change
        /// event that this raises is ignored instead of starting another step.
        /// </summary>
        private bool _handlingChange;
        private PasswordConfirmationViewModel _passwordConfirmationViewModel;
        /// <summary>
        /// Zero-based wizard page: 0 is account name and captcha, 1 is verification code, 2 is the
        /// new password, 3 is the success page.
        /// </summary>
        private int _selectedPageIndex;
        private DelegateCommand<SelectedPageChangingEventArgs> _selectionChangingCommand;
        private AccountNameWithCaptchaViewModel _userInitializationViewModel;
        private VerificationCodeViewModel _verificationCodeViewModel;

        public int SelectedPageIndex
        {
            get => _selectedPageIndex;
            set => this.SetProperty(ref _selectedPageIndex, value);
        }

        /// <summary>
        /// Finish and Cancel do the same thing, returning to the login view.
        /// </summary>
        public DelegateCommand FinishCommand => _finishCommand ?? (_finishCommand =
                                                                    new DelegateCommand(GoBackToLoginOrSignUpView));

        public DelegateCommand CancelCommand => _cancelCommand ?? (_cancelCommand =
                                                                   new DelegateCommand(() => GoBackToLoginOrSignUpView()));

        public DelegateCommand<SelectedPageChangingEventArgs> SelectionChangingCommand => _selectionChangingCommand ??
                                                                                         (_selectionChangingCommand =
                                                                                             new DelegateCommand<
                                                                                                 SelectedPageChangingEventArgs>(
                                                                                                 async e =>
                                                                                                 {
                                                                                                     // When the guard is set, the change was made by
                                                                                                     // ExecuteNextCommandAsync, so nothing is done here
                                                                                                     // and the change goes through.
                                                                                                     if (!_handlingChange)
                                                                                                     {
                                                                                                         // Moving backward is allowed as it is, with no step
                                                                                                         // logic.
                                                                                                         if (e.Direction ==
                                                                                                             WizardDirection
                                                                                                                 .Backward)
                                                                                                             return;

                                                                                                         // The wizard's own forward move is cancelled; the
                                                                                                         // page only advances if ExecuteNextCommandAsync
                                                                                                         // finishes its step and increments
                                                                                                         // SelectedPageIndex.
                                                                                                         if (e.Direction ==
                                                                                                             WizardDirection
                                                                                                                 .Forward)
                                                                                                             e.Cancel =
                                                                                                                 true;

                                                                                                         // Runs the current step through the message helper,
                                                                                                         // with the given text as its failure message.
                                                                                                         await DialogCoordinatorMessageHelper
                                                                                                             .ShowSimpleMessageAsync(
                                                                                                                 DialogCoordinator,
                                                                                                                 ThisViewModel,
                                                                                                                 () =>
                                                                                                                     ExecuteNextCommandAsync(),
                                                                                                                 "fail to execute next command");
                                                                                                     }
                                                                                                 }));

        public AccountNameWithCaptchaViewModel UserInitializationViewModel
        {
            get => _userInitializationViewModel;
            set => this.SetProperty(ref _userInitializationViewModel, value);
        }

        public VerificationCodeViewModel VerificationCodeViewModel
        {
            get => _verificationCodeViewModel;
            set => this.SetProperty(ref _verificationCodeViewModel, value);
        }

        public PasswordConfirmationViewModel PasswordConfirmationViewModel
        {
            get => _passwordConfirmationViewModel;
            set => this.SetProperty(ref _passwordConfirmationViewModel, value);
        }

        public SuccessViewModel ChangePasswordSuccessViewModel
        {
            get => _changePasswordSuccessViewModel;
            set => this.SetProperty(ref _changePasswordSuccessViewModel, value);
        }

        #region RegisterCommands

        /// <summary>
        /// Throws InvalidCastException if the owning dialog model is not a LoginOrSignUpViewModel.
        /// </summary>
        private void GoBackToLoginOrSignUpView()
        {
            var viewModel = ((LoginOrSignUpViewModel) ThisViewModel);
            viewModel.CurrentViewModel = viewModel.LoginViewModel;
        }

        #endregion

        #region Steps

        public override void InitializeViewModel()
        {
            // Each property gets the forgot-password subclass of its step type, built with
            // ThisViewModel as its IMetroDialogModel. Only the first step starts open.
            UserInitializationViewModel = ContainerHelper.New<ForgetPasswordInitializationViewModel, IMetroDialogModel>(_container, ThisViewModel);
            UserInitializationViewModel.IsOpen = true;
            VerificationCodeViewModel =
                ContainerHelper.New<ForgetPasswordVerificationViewModel, IMetroDialogModel>(_container,
                    ThisViewModel);
            PasswordConfirmationViewModel =
                ContainerHelper.New<ForgetPasswordConfirmViewModel, IMetroDialogModel>(_container, ThisViewModel);
            ChangePasswordSuccessViewModel =
                ContainerHelper.New<SuccessViewModel, IMetroDialogModel>(_container, ThisViewModel);
        }

        /// <summary>
        /// The null-conditional calls skip any step that InitializeViewModel never created.
        /// </summary>
        public override void FinalizeViewModel()
        {
            ((MetroDialogModel) UserInitializationViewModel)?.FinalizeViewModel();
            ((MetroDialogModel) VerificationCodeViewModel)?.FinalizeViewModel();
            ((MetroDialogModel) PasswordConfirmationViewModel)?.FinalizeViewModel();
            ((MetroDialogModel) ChangePasswordSuccessViewModel)?.FinalizeViewModel();
        }
        /// <summary>
        /// Runs the step for the current page, then moves the wizard forward by one page. If
        /// GoToNext throws, the lines after it do not run, so the index stays where it was and the
        /// user remains on the same page.
        /// </summary>
        private async Task ExecuteNextCommandAsync()
        {
            switch (SelectedPageIndex)
            {
                case 0:
                    // The next step is opened before the current one awaits GoToNext. The current
                    // step is closed only after GoToNext finishes, so a step that fails stays
                    // open.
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

            // The flag is raised before the increment because changing SelectedPageIndex fires the
            // wizard's page-changing event again. Without the flag, SelectionChangingCommand would
            // cancel that move and run another step.
            _handlingChange = true;
            ChangePasswordSuccessViewModel.IsOpen = true;
            // For example, from page 1 a successful verification moves the wizard to page 2, the
            // new-password page.
            SelectedPageIndex++;

            // The flag is not cleared if something above throws, because no finally block wraps
            // these lines. In that case later page changes would bypass the step logic.
            _handlingChange = false;
        }

        #endregion
    }
}
