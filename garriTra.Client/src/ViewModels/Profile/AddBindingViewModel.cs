/*
 * Runs a wizard flyout that adds a binding in up to four pages: initialization, verification code,
 * optional password confirmation, and success. Forward page changes from the wizard are cancelled
 * and handed to GoToNextAsync through DialogCoordinatorMessageHelper. GoToNextAsync runs the
 * current page's step and then moves SelectedPageIndex itself. The _isExecuteCommand flag marks
 * these code-driven index changes so the selection handler ignores them. InitializeViewModel
 * creates the page view models and must run before navigation, and FinalizeViewModel finalizes
 * them.
 */
using System;
using System.Threading.Tasks;
using garriTra.Client.Controls;
using garriTra.Client.ViewModels.Login;
using garriTra.Client.ViewModels.Wizard;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Models.Plugin;
using garriTra.Models.Session;
using Prism.Commands;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Wizard;

namespace garriTra.Client.ViewModels.Profile
{
    public class AddBindingViewModel : MetroFlyoutModel
    {
        public AddBindingViewModel(IMetroDialogModel viewModel,
            AccountNameMode accountNameMode, IClient client) : 
            base(viewModel)
        {
            AccountNameMode = accountNameMode;
            ViewType = typeof(Views.Profile.AddBindingView);
            _client = client;
        }

        public AccountNameMode AccountNameMode { get; }

        /// <summary>
        /// Page order used by GoToNextAsync: 0 initialization, 1 verification, 2 password
        /// confirmation, 3 success.
        /// </summary>
        public int SelectedPageIndex
        {
            get => _selectedPageIndex;
            set => SetProperty(ref _selectedPageIndex, value);
        }

        #region Delegate Commands

        public DelegateCommand FinishCommand =>
            _finishCommand ?? (_finishCommand = new DelegateCommand(DoFinishCommand));
        public DelegateCommand CancelCommand =>
            _cancelCommand ?? (_cancelCommand = new DelegateCommand(DoCancelCommand));
		/// <summary>
		/// Receives the wizard's page-changing event so navigation can be checked and cancelled
		/// here.
		/// </summary>
		public DelegateCommand<SelectedPageChangingEventArgs> SelectionChangingCommand =>
            _selectionChangingCommand ?? (_selectionChangingCommand =
                new DelegateCommand<SelectedPageChangingEventArgs>(DoSelectionChangingCommand));

        #endregion

        #region Public Properties

        public AddBindingInitializationViewModel InitializationViewModel
        {
            get => _initializationViewModel;
            set => SetProperty(ref _initializationViewModel, value);
        }

        public AddBindingVerificationViewModel
            VerificationCodeViewModel
        {
            get => _verificationCodeViewModel;
            set => SetProperty(ref _verificationCodeViewModel, value);
        }

        public BindingPasswordConfirmationViewModel PasswordConfirmationViewModel
        {
            get => _passworeConfirmationViewModel;
            set => SetProperty(ref _passworeConfirmationViewModel, value);
        }

        public SuccessViewModel AddBindingSuccessViewModel
        {
            get => _addBindingSuccessViewModel;
            set => SetProperty(ref _addBindingSuccessViewModel, value);
        }

        #endregion

        #region Private Field

        private SuccessViewModel _addBindingSuccessViewModel;
        private DelegateCommand _cancelCommand;
        private IClient _client;
        private DelegateCommand _finishCommand;
        private AddBindingInitializationViewModel _initializationViewModel;
        /// <summary>
        /// True only while GoToNextAsync changes SelectedPageIndex, which stops that change from
        /// starting another step.
        /// </summary>
        private bool _isExecuteCommand;
        private BindingPasswordConfirmationViewModel _passworeConfirmationViewModel;
        private int _selectedPageIndex;
        private DelegateCommand<SelectedPageChangingEventArgs> _selectionChangingCommand;
        private AddBindingVerificationViewModel _verificationCodeViewModel;

        #endregion

        #region Private Method

        /// <summary>
        /// Cancel and Finish both just close the flyout.
        /// </summary>
        private void DoCancelCommand()
        {
            IsOpen = false;
        }

        public override void InitializeViewModel()
        {
            // Only the initialization page starts open; GoToNextAsync opens each later page just
            // before its step runs.
            InitializationViewModel = new AddBindingInitializationViewModel(ThisViewModel, AccountNameMode)
            { IsOpen = true, };
            VerificationCodeViewModel = new AddBindingVerificationViewModel(ThisViewModel);
            PasswordConfirmationViewModel = new BindingPasswordConfirmationViewModel(ThisViewModel);
            AddBindingSuccessViewModel = new SuccessViewModel(ThisViewModel);
        }

        /// <summary>
        /// The null-conditional calls let this run even if InitializeViewModel never created the
        /// pages.
        /// </summary>
        public override void FinalizeViewModel()
        {
            InitializationViewModel?.FinalizeViewModel();
            VerificationCodeViewModel?.FinalizeViewModel();
            PasswordConfirmationViewModel?.FinalizeViewModel();
            AddBindingSuccessViewModel?.FinalizeViewModel();
        }

        private async void DoSelectionChangingCommand(SelectedPageChangingEventArgs e)
        {
            // Skips index changes made by GoToNextAsync, so one advance does not start the next
            // step.
            if (_isExecuteCommand) return;
            // Backward moves go through unchanged and run no step.
            if (e.Direction == WizardDirection.Backward) return;
            // The forward change is cancelled so the wizard stays on the page until the step
            // finishes and GoToNextAsync moves the index. Any direction other than Backward still
            // reaches the step call below.
            if (e.Direction == WizardDirection.Forward)
                e.Cancel = true;
            // The step and a failure text are handed to the dialog helper rather than awaited
            // directly.
            await DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(DialogCoordinator,
                ThisViewModel,
                GoToNextAsync,
                "fail to execute next command");
        }

        private void DoFinishCommand()
        {
            IsOpen = false;
        }

        private async Task GoToNextAsync()
        {
            switch (SelectedPageIndex)
            {
                case 0:
                    // The next page is opened before the awaited step, and the current page is
                    // closed only after the step returns.
                    VerificationCodeViewModel.IsOpen = true;
                    await InitializationViewModel.GoToNext();
                    InitializationViewModel.IsOpen = false;

                    break;
                case 1:
                    PasswordConfirmationViewModel.IsOpen = true;
                    await VerificationCodeViewModel.GoToNext();

                    // With no password to set, the password page is skipped: index 1 plus 2 gives
                    // 3, the success page. The accounts are refreshed, and the early return skips
                    // the shared plus-one step below.
                    if (VerificationCodeViewModel.NeedSetPassword == false)
                    {
                        _isExecuteCommand = true;
                        AddBindingSuccessViewModel.IsOpen = true;
                        SelectedPageIndex += 2;
                        _isExecuteCommand = false;
                        // ThisViewModel is cast to MyiSlideViewModel to reach its account list.
                        await ((MyiSlideViewModel) ThisViewModel).AccountsViewModel.RefreshAccounts();
                        VerificationCodeViewModel.IsOpen = false;
                        return;
                    }
                    else
                    {
                        VerificationCodeViewModel.IsOpen = false;
                    }
                    break;
                case 2:
                    await PasswordConfirmationViewModel.GoToNext();
                    // A set password also completes the binding, so the accounts are refreshed
                    // before moving on to success.
                    await ((MyiSlideViewModel) ThisViewModel).AccountsViewModel.RefreshAccounts();
                    PasswordConfirmationViewModel.IsOpen = false;
                    break;
            }

            // Shared advance by one page: 0 goes to 1, 1 goes to 2 when a password is needed, and
            // 2 goes to 3.
            _isExecuteCommand = true;
            AddBindingSuccessViewModel.IsOpen = true;
            SelectedPageIndex += 1;
            _isExecuteCommand = false;
        }

        #endregion
    }
}
