/*
 * Runs a wizard flyout that changes an account's binding in four steps (first initialization,
 * first verification, second initialization, new verification) and then shows a success page.
 * InitializeViewModel builds the five step models, all sharing ThisViewModel as their dialog
 * model, and opens only the first. The wizard's forward page changes are cancelled. Instead, the
 * current step's GoToNext runs through DialogCoordinator.ShowSimpleMessageAsync, and once it
 * returns the next step is opened, the current one closed, and SelectedPageIndex advanced, which
 * moves the wizard. FinalizeViewModel passes finalization on to every step model.
 */
using DryIoc;
using garriTra.Client.Controls;
using garriTra.Client.ViewModels.Wizard;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.IoC;
using garriTra.Models.Plugin;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Wizard;

namespace garriTra.Client.ViewModels.Profile
{
    public class ChangeBindingViewModel : MetroFlyoutModel
    {
        #region Fields

        /// <summary>
        /// Used in InitializeViewModel to create the two verification models and the success model,
        /// each given ThisViewModel as its IMetroDialogModel.
        /// </summary>
        private readonly IContainer _container;
        private DelegateCommand _cancelCommand;
        private ChangeBindingFirstInitializationViewModel _changeBindingInitializationViewModel;
        private ChangeBindingNewVerificationViewModel _changeBindingNewVerificationViewModel;
        private ChangeBindingSecondInitializationViewModel _changeBindingSecondInitializationViewModel;
        private SuccessViewModel _changeBindingSuccessViewModel;
        private DelegateCommand _finishCommand;
        private ChangeBindingFirstVerificationViewModel _firstVerificationCodeViewModel;
        /// <summary>
        /// While true, SelectionChangingCommand ignores page changes, so a change raised while
        /// SelectedPageIndex is incremented below is let through instead of starting another step.
        /// </summary>
        private bool _isProcessing;
        /// <summary>
        /// Values 0 to 3 select the four steps handled in SelectionChangingCommand; 4 is reached
        /// after the last step succeeds.
        /// </summary>
        private int _selectedPageIndex;
        private DelegateCommand<SelectedPageChangingEventArgs> _selectionChangingCommand;
        private readonly string _accountId;
        private AccountNameMode _accountNameMode;
        private string _displayName;

        #endregion Fields

        #region Constructors

        public ChangeBindingViewModel(IMetroDialogModel viewModel, IContainer container, string accountId, string displayName, AccountNameMode accountNameMode) : base(viewModel)
        {
            // Lets the flyout host pick the view that displays this model.
            ViewType = typeof(Views.Profile.ChangeBindingView);
            _accountId = accountId;
            DisplayName = displayName;
            AccountNameMode = accountNameMode;
            _container = container;
        }

        #endregion Constructors

        #region Properties

        public string AccountId => _accountId;

        public AccountNameMode AccountNameMode
        {
            get => _accountNameMode;
            set => _accountNameMode = value;
        }

        public string DisplayName
        {
            get => _displayName;
            set => _displayName = value;
        }

        public int SelectedPageIndex
        {
            get { return _selectedPageIndex; }
            set { SetProperty(ref _selectedPageIndex, value); }
        }
        public DelegateCommand FinishCommand
        {
            get
            {
                // Created on first access and reused; closes the flyout by clearing IsOpen.
                return _finishCommand ?? (_finishCommand = new DelegateCommand(() => IsOpen = false));
            }
        }

        public DelegateCommand CancelCommand
        {
            get
            {
                // Does the same as FinishCommand: it closes the flyout.
                return _cancelCommand ?? (_cancelCommand = new DelegateCommand(() => IsOpen = false));
            }
        }

        public DelegateCommand<SelectedPageChangingEventArgs> SelectionChangingCommand
        {
            get
            {
                return _selectionChangingCommand ?? (_selectionChangingCommand = new DelegateCommand<SelectedPageChangingEventArgs>(async e =>
                {
                    // Backward moves, and moves raised while _isProcessing is set, are neither
                    // cancelled nor processed, so the wizard changes page on its own.
                    if (_isProcessing || e.Direction == WizardDirection.Backward)
                        return;
                    // A forward move is held back, and the page changes only when the step below
                    // completes and raises SelectedPageIndex.
                    if (e.Direction == WizardDirection.Forward)
                        e.Cancel = true;
                    // The step runs as a callback handed to the dialog coordinator together with a
                    // failure text, so the steps after GoToNext run only if it returns.
                    await DialogCoordinator.ShowSimpleMessageAsync(ThisViewModel, async () =>
                    {
                        switch (SelectedPageIndex)
                        {
                            case 0:
                                // The following step is opened before the current one's GoToNext
                                // is awaited, and the current step is closed afterwards. For
                                // example, on page 0 the first verification opens, the
                                // initialization finishes, and then it closes.
                                FirstVerificationCodeViewModel.IsOpen = true;
                                await ChangeBindingInitializationViewModel.GoToNext();
                                ChangeBindingInitializationViewModel.IsOpen = false;
                                break;
                            case 1:
                                ChangeBindingSecondInitializationViewModel.IsOpen = true;
                                await FirstVerificationCodeViewModel.GoToNext();
                                FirstVerificationCodeViewModel.IsOpen = false;
                                break;
                            case 2:
                                ChangeBindingNewVerificationViewModel.IsOpen = true;
                                await ChangeBindingSecondInitializationViewModel.GoToNext();
                                ChangeBindingSecondInitializationViewModel.IsOpen = false;
                                break;
                            // There is no step after the new verification, so the owning dialog
                            // model, cast to MyiSlideViewModel, instead refreshes its accounts to
                            // show the new binding.
                            case 3:
                                await ChangeBindingNewVerificationViewModel.GoToNext();
                                ChangeBindingNewVerificationViewModel.IsOpen = false;
                                await ((MyiSlideViewModel)(object)ThisViewModel).AccountsViewModel.RefreshAccounts();
                                break;
                        }

                        // Runs after whichever case completed. It marks the success model open and
                        // advances the index, for example from 3 to 4, which shows the success
                        // page.
                        _isProcessing = true;
                        ChangeBindingSuccessViewModel.IsOpen = true;
                        SelectedPageIndex++;
                        _isProcessing = false;
                    }, "fail to execute next command");
                }));
            }
        }

        public ChangeBindingFirstInitializationViewModel ChangeBindingInitializationViewModel
        {
            get => _changeBindingInitializationViewModel;
            set => SetProperty(ref _changeBindingInitializationViewModel, value);
        }

        public ChangeBindingFirstVerificationViewModel FirstVerificationCodeViewModel
        {
            get => _firstVerificationCodeViewModel;
            set => SetProperty(ref _firstVerificationCodeViewModel, value);
        }

        public ChangeBindingSecondInitializationViewModel ChangeBindingSecondInitializationViewModel
        {
            get => _changeBindingSecondInitializationViewModel;
            set => SetProperty(ref _changeBindingSecondInitializationViewModel, value);
        }

        public ChangeBindingNewVerificationViewModel ChangeBindingNewVerificationViewModel
        {
            get => _changeBindingNewVerificationViewModel;
            set => SetProperty(ref _changeBindingNewVerificationViewModel, value);
        }

        public SuccessViewModel ChangeBindingSuccessViewModel
        {
            get => _changeBindingSuccessViewModel;
            set => SetProperty(ref _changeBindingSuccessViewModel, value);
        }

        #endregion Properties

        #region Methods

        public override void InitializeViewModel()
        {
            // Only the first step starts open. The two initialization steps are built directly
            // with AccountId, and the others come from the container.
            ChangeBindingInitializationViewModel = new ChangeBindingFirstInitializationViewModel(ThisViewModel, AccountId) { IsOpen = true };
            FirstVerificationCodeViewModel = _container.New<ChangeBindingFirstVerificationViewModel, IMetroDialogModel>(ThisViewModel);
            ChangeBindingSecondInitializationViewModel = new ChangeBindingSecondInitializationViewModel(ThisViewModel, AccountId);
            ChangeBindingNewVerificationViewModel = _container.New<ChangeBindingNewVerificationViewModel, IMetroDialogModel>(ThisViewModel);
            ChangeBindingSuccessViewModel = _container.New<SuccessViewModel, IMetroDialogModel>(ThisViewModel);
        }

        public override void FinalizeViewModel()
        {
            // The null-conditional calls let this run even when InitializeViewModel never created
            // the step models.
            ChangeBindingInitializationViewModel?.FinalizeViewModel();
            FirstVerificationCodeViewModel?.FinalizeViewModel();
            ChangeBindingSecondInitializationViewModel?.FinalizeViewModel();
            ChangeBindingNewVerificationViewModel?.FinalizeViewModel();
            ChangeBindingSuccessViewModel?.FinalizeViewModel();
        }

        #endregion Methods
    }
}
