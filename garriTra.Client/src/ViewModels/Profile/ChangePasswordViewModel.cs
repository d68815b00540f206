/*
 * Drives a multi-page password-change wizard shown in a flyout. InitializeViewModelAsync loads the
 * available verification methods and creates the later step view models. Choosing a method builds
 * the first step and moves to page 1. After that, each forward move in the wizard is cancelled and
 * replaced by running the current step's GoToNext, then advancing the page index in code. The
 * _isForceChanged flag marks those code-driven page changes so the selection-changing handler
 * ignores them.
 */
using garriTra.Client.Helpers;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Client.Properties;
using garriTra.Client.ViewModels.Login;
using garriTra.Client.ViewModels.Wizard;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Models.Plugin;
using garriTra.Models.Session;
using Prism.Commands;
using System;
using System.Threading.Tasks;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Wizard;

namespace garriTra.Client.ViewModels.Profile
{
    public class ChangePasswordViewModel : MetroFlyoutModel
    {
        #region Variables

        private readonly IClient _client;
        private DelegateCommand _cancelCommand;
        private ChangePasswordInitializationViewModel _changeBindingFirstInitializationViewModel;
        private DelegateCommand<PasswordVerificationModel> _changePasswordCommand;
        private SuccessViewModel _changePasswordSuccessViewModel;
        private string _displayName;
        private DelegateCommand _finishCommand;
        /// <summary>
        /// Set to true only around SelectedPageIndex changes made by this class. The
        /// selection-changing handler then returns at once instead of treating the change as a user
        /// request.
        /// </summary>
        private bool _isForceChanged;
        private ChangePasswordConfirmViewModel _passwordConfirmedViewModel;
        private PasswordVerificationsModel _passwordVerificationsModel;
        /// <summary>
        /// Index of the current wizard page. Page 0 lists the verification methods, and each later
        /// step increments it by one.
        /// </summary>
        private int _selectedPageIndex;
        private DelegateCommand<SelectedPageChangingEventArgs> _selectionChangingCommand;
        private ChangePasswordFirstVerificationViewModel _verificationCodeViewModel;

        #endregion Variables

        #region Contructors

        /// <summary>
        /// The view type and header are fixed here, and the client is kept for loading the
        /// verification list during initialization.
        /// </summary>
        public ChangePasswordViewModel(IMetroDialogModel viewModel, IClient client) : base(viewModel)
        {
            this.ViewType = typeof(Views.Profile.ChangePasswordView);
            this.Header = Resources.Binding_ChangePassword;
            _client = client;
        }

        #endregion Contructors

        #region Properties

        public PasswordVerificationsModel PasswordVerificationsModel
        {
            get => _passwordVerificationsModel;
            set => SetProperty(ref _passwordVerificationsModel, value);
        }

        public int SelectedPageIndex
        {
            get => _selectedPageIndex;
            set => SetProperty(ref _selectedPageIndex, value);
        }

        /// <summary>
        /// Each command is created on first access and the same instance is returned after that.
        /// </summary>
        public DelegateCommand<PasswordVerificationModel> ChangePasswordCommand => _changePasswordCommand ?? (_changePasswordCommand = new DelegateCommand<PasswordVerificationModel>(ChangePasswordViewModel_ChangePasswordCommand));

        public DelegateCommand FinishCommand => _finishCommand ?? (_finishCommand = new DelegateCommand(FinishCommand_Action));

        public DelegateCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(ChangePasswordViewModel_CancelCommand));

        public DelegateCommand<SelectedPageChangingEventArgs> SelectionChangingCommand => _selectionChangingCommand ?? (_selectionChangingCommand = new DelegateCommand<SelectedPageChangingEventArgs>(ChangePasswordViewModel_SelectionChangingCommand));

        public ChangePasswordInitializationViewModel ChangeBindingFirstInitializationViewModel
        {
            get => _changeBindingFirstInitializationViewModel;
            set => SetProperty(ref _changeBindingFirstInitializationViewModel, value);
        }

        public ChangePasswordFirstVerificationViewModel VerificationCodeViewModel
        {
            get => _verificationCodeViewModel;
            set => SetProperty(ref _verificationCodeViewModel, value);
        }

        public ChangePasswordConfirmViewModel PasswordConfirmedViewModel
        {
            get => _passwordConfirmedViewModel;
            set => SetProperty(ref _passwordConfirmedViewModel, value);
        }

        public SuccessViewModel ChangePasswordSuccessViewModel
        {
            get => _changePasswordSuccessViewModel;
            set => SetProperty(ref _changePasswordSuccessViewModel, value);
        }

        public string DisplayName
        {
            get => _displayName;
            set => SetProperty(ref _displayName, value);
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Must complete before any forward navigation, since the selection-changing handler
        /// dereferences the verification, confirm and success view models created here. The
        /// initialization step is not created here; it waits until a method is chosen.
        /// </summary>
        public override async Task InitializeViewModelAsync()
        {
            PasswordVerificationsModel = await ClientHelper.GetPasswordVerifications(_client);
            VerificationCodeViewModel = new ChangePasswordFirstVerificationViewModel(ThisViewModel);
            PasswordConfirmedViewModel = new ChangePasswordConfirmViewModel(ThisViewModel);
            ChangePasswordSuccessViewModel = new SuccessViewModel(ThisViewModel);
        }

        #region Event Methods

        /// <summary>
        /// Moves from page 0 to page 1 under the force flag, so the move bypasses the
        /// forward-cancel logic. It then builds the initialization step for the chosen
        /// verification's Id and opens it.
        /// </summary>
        private void ChangePasswordViewModel_ChangePasswordCommand(PasswordVerificationModel item)
        {
            _isForceChanged = true;
            SelectedPageIndex++;
            _isForceChanged = false;
            ChangeBindingFirstInitializationViewModel = new ChangePasswordInitializationViewModel(ThisViewModel, item.Id);
            ChangeBindingFirstInitializationViewModel.IsOpen = true;
            this.DisplayName = item.Description;
        }

        /// <summary>
        /// Closes the flyout without changing any step state.
        /// </summary>
        private void ChangePasswordViewModel_CancelCommand()
        {
            IsOpen = false;
        }

        /// <summary>
        /// Forward requests never move the wizard directly. The current step must finish its
        /// GoToNext first, and then the index is advanced by code.
        /// </summary>
        private async void ChangePasswordViewModel_SelectionChangingCommand(SelectedPageChangingEventArgs e)
        {
            if (_isForceChanged == true)
            {
                return;
            }

            //向后不操作
            if (e.Direction == WizardDirection.Backward)
            {
                return;
            }

            //决定是否跳转
            if (e.Direction == WizardDirection.Forward)
            {
                // Stops the wizard's own page change. Advancing happens below only if the step's
                // work succeeds.
                e.Cancel = true;
            }

            // Each branch opens the next step, awaits the current step's GoToNext, and only then
            // closes the current step. For example, on page 1 the initialization step's GoToNext
            // runs, and on success the index goes from 1 to 2. If a GoToNext throws, the lines
            // after it in this lambda are skipped, so the page index does not change.
            await DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(DialogCoordinator, ThisViewModel, async () =>
            {
                //开始验证
                if (SelectedPageIndex == 1)
                {
                    VerificationCodeViewModel.IsOpen = true;
                    await ChangeBindingFirstInitializationViewModel.GoToNext();
                    ChangeBindingFirstInitializationViewModel.IsOpen = false;
                }
                else if (SelectedPageIndex == 2)
                {
                    PasswordConfirmedViewModel.IsOpen = true;
                    await VerificationCodeViewModel.GoToNext();
                    VerificationCodeViewModel.IsOpen = false;
                }
                else if (SelectedPageIndex == 3)
                {
                    await PasswordConfirmedViewModel.GoToNext();
                    PasswordConfirmedViewModel.IsOpen = false;
                }

                // Reached only if the step's await completed. The success view is opened on every
                // successful forward step, not only the last one.
                _isForceChanged = true;
                ChangePasswordSuccessViewModel.IsOpen = true;
                SelectedPageIndex++;
                _isForceChanged = false;
            }, errorMessage: "fail to execute next command");
        }

        /// <summary>
        /// Closes the flyout after the last page, the same way cancel does.
        /// </summary>
        private void FinishCommand_Action()
        {
            IsOpen = false;
        }

        #endregion Event Methods

        /// <summary>
        /// Null-conditional calls are used because the initialization step exists only after a
        /// method is chosen, and the other steps exist only after InitializeViewModelAsync runs.
        /// </summary>
        public override void FinalizeViewModel()
        {
            ChangeBindingFirstInitializationViewModel?.FinalizeViewModel();
            VerificationCodeViewModel?.FinalizeViewModel();
            PasswordConfirmedViewModel?.FinalizeViewModel();
            ChangePasswordSuccessViewModel?.FinalizeViewModel();
        }

        #endregion Methods
    }
}
