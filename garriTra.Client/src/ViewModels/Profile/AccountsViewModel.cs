/*
 * Shows a user's linked login accounts, split into systems and social connections, and lets the
 * user change the password, add or modify a system binding, and add or remove a social connection.
 * On initialization it loads the accounts from the client and then subscribes to the client's
 * binding-changed event; finalization removes that handler and finalizes any child models that
 * were created. Each command builds a child flyout model and hands it to CurrentViewModel, so only
 * one child flyout is open at a time. A binding-changed event reloads the accounts, closes the
 * open child flyout and the owner's web browser, and then shows a success alert.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DryIoc;
using garriTra.Client.Controls;
using garriTra.Client.Helpers;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Client.Properties;
using garriTra.Client.Web;
using garriTra.Controls.Helpers;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.IoC;
using garriTra.Models.Plugin;
using garriTra.Models.Session;
using Prism.Commands;

namespace garriTra.Client.ViewModels.Profile
{
    /// <summary>
    /// Flyout model whose child flyouts share the same owner, ThisViewModel, so their dialogs and
    /// alerts appear on that owner.
    /// </summary>
    public class AccountsViewModel : MetroFlyoutModel
    {
        private readonly IClient _client;
        private readonly IContainer _container;

        private AccountsModel _accounts;
        private AddBindingViewModel _addBindingViewModel;
        private DelegateCommand<AccountWithLinkModel> _addConnectionCommand;
        private DelegateCommand<AccountWithLinkModel> _addSystemCommand;
        private ChangeBindingViewModel _changeBindingViewModel;
        private DelegateCommand _changePasswordCommand;
        private ChangePasswordViewModel _changePasswordViewModel;
        private MetroFlyoutModel _currentViewModel;
        private DelegateCommand<AccountWithLinkModel> _deleteConnectionCommand;
        private bool _isConnectionsVisible;
        private bool _isSystemsVisible;
        private DelegateCommand<AccountWithLinkModel> _modifySystemCommand;

        public AccountsViewModel(IMetroDialogModel viewModel, IClient client, IContainer container) : base(viewModel)
        {
            Header = Resources.Binding_Title;
            ViewType = typeof(Views.Profile.AccountsView);

            _client = client;
            _container = container;
        }

        public AccountsModel Accounts
        {
            get => _accounts;
            set
            {
                // When SetProperty reports no change, the visibility flags are not recomputed.
                if (!SetProperty(ref _accounts, value)) return;
                // A null model or null Connections hides the section, and so does an empty list;
                // for example, zero connection items gives false.
                IsConnectionsVisible = value?.Connections?.Items.Any() == true;
                IsSystemsVisible = value?.Systems?.Items.Any() == true;
            }
        }

        public AddBindingViewModel AddBindingViewModel
        {
            get => _addBindingViewModel;
            set => SetProperty(ref _addBindingViewModel, value);
        }

        public ChangeBindingViewModel ChangeBindingViewModel
        {
            get => _changeBindingViewModel;
            set => SetProperty(ref _changeBindingViewModel, value);
        }

        public ChangePasswordViewModel ChangePasswordViewModel
        {
            get => _changePasswordViewModel;
            set => SetProperty(ref _changePasswordViewModel, value);
        }

        /// <summary>
        /// Created on first access and cached, so bindings always receive the same command
        /// instance; the other commands below work the same way.
        /// </summary>
        public DelegateCommand ChangePasswordCommand =>
            _changePasswordCommand ?? (_changePasswordCommand = new DelegateCommand(ChangePassword));

        public DelegateCommand<AccountWithLinkModel> AddSystemCommand => _addSystemCommand ?? (_addSystemCommand =
                                                                                              new
                                                                                                  DelegateCommand
                                                                                                  <
                                                                                                  AccountWithLinkModel
                                                                                                  >(AddAccount));

        public DelegateCommand<AccountWithLinkModel> ModifySystemCommand => _modifySystemCommand ??
                                                                            (_modifySystemCommand =
                                                                                new
                                                                                    DelegateCommand
                                                                                    <AccountWithLinkModel>(
                                                                                        ModifyAccount));

        public bool IsConnectionsVisible
        {
            get => _isConnectionsVisible;
            set => SetProperty(ref _isConnectionsVisible, value);
        }

        public bool IsSystemsVisible
        {
            get => _isSystemsVisible;
            set => SetProperty(ref _isSystemsVisible, value);
        }

        public MetroFlyoutModel CurrentViewModel
        {
            get => _currentViewModel;
            set
            {
                // Closes the previous flyout before the swap, so only one stays open; assigning
                // the same model closes it and then reopens it, and assigning null just closes the
                // current one.
                if (_currentViewModel != null) _currentViewModel.IsOpen = false;

                SetProperty(ref _currentViewModel, value);
                if (value != null) value.IsOpen = true;
            }
        }

        public DelegateCommand<AccountWithLinkModel> AddConnectionCommand => _addConnectionCommand ?? (_addConnectionCommand =
                                                                                                          new
                                                                                                              DelegateCommand
                                                                                                              <
                                                                                                              AccountWithLinkModel
                                                                                                          >(AddConnection));

        public DelegateCommand<AccountWithLinkModel> DeleteConnectionCommand => _deleteConnectionCommand ?? (_deleteConnectionCommand =
                                                                                                                 new
                                                                                                                     DelegateCommand
                                                                                                                     <
                                                                                                                     AccountWithLinkModel
                                                                                                                 >(
                                                                                                                     DeleteConnection));

        public override async Task InitializeViewModelAsync()
        {
            // Accounts load before the subscription, so an event cannot trigger a refresh while
            // the first one is still running. The cast throws InvalidCastException unless the
            // injected client is a Web.Client.
            await RefreshAccounts();

            ((Web.Client)_client).BindingChanged += OnBindingChanged;
        }

        /// <summary>
        /// Removes the handler added in InitializeViewModelAsync. Child models are finalized only
        /// if their commands ever created them.
        /// </summary>
        public override void FinalizeViewModel()
        {
            ((Web.Client)_client).BindingChanged -= OnBindingChanged;
            ChangePasswordViewModel?.FinalizeViewModel();
            AddBindingViewModel?.FinalizeViewModel();
            ChangeBindingViewModel?.FinalizeViewModel();
        }

        public async Task RefreshAccounts()
        {
            // Going through the Accounts setter also recomputes both visibility flags.
            Accounts = await _client.GetUserAccounts();
        }

        private async Task RefreshAccountsAndNotify()
        {
            await RefreshAccounts();

            // The open child flyout is closed and finalized, but CurrentViewModel still refers to
            // it until another flyout is assigned.
            if (CurrentViewModel != null)
            {
                CurrentViewModel.IsOpen = false;
                CurrentViewModel.FinalizeViewModel();
            }

            ((MyiSlideViewModel)ThisViewModel).IsWebBrowserOpen = false;

            // The alert is shown only after the refreshed accounts are in place.
            await DialogCoordinator.ShowAlertAsync(ThisViewModel, garriTra.Controls.Properties.Resources.lorneRix,
                garriTra.Controls.Properties.Resources.ModifiedSuccessfully);
        }

        private void ModifyAccount(AccountWithLinkModel obj)
        {
            // Each call creates a new model from the selected item's Id, Name and Mode, which
            // replaces any earlier one.
            ChangeBindingViewModel = new ChangeBindingViewModel(ThisViewModel, _container, obj.Id, obj.Name, obj.Mode)
            {
                Header = obj.Header
            };
            CurrentViewModel = ChangeBindingViewModel;
        }

        private void AddAccount(AccountWithLinkModel e)
        {
            // The item's Id must match an AccountNameMode member name in any letter case;
            // otherwise nothing opens and no message is shown.
            if (!Enum.TryParse(e.Id, true, out AccountNameMode mode)) return;

            AddBindingViewModel = new AddBindingViewModel(ThisViewModel, mode, _client)
            {
                Header = e.Header
            };
            CurrentViewModel = AddBindingViewModel;
        }

        private void ChangePassword()
        {
            // Built through the container with ThisViewModel as its dialog model, and replaced on
            // every invocation.
            ChangePasswordViewModel = ContainerHelper.New<ChangePasswordViewModel, IMetroDialogModel>(_container, ThisViewModel);
            CurrentViewModel = ChangePasswordViewModel;
        }

        /// <summary>
        /// Acts only when the item allows adding and the owner is a MyiSlideViewModel. The browser
        /// is opened first, and the link is then set inside the guarded action that carries the
        /// given failure text.
        /// </summary>
        private async void AddConnection(AccountWithLinkModel e)
        {
            if (e.CanAdd && ThisViewModel is MyiSlideViewModel viewModel)
            {
                viewModel.IsWebBrowserOpen = true;

                await DialogCoordinator.ShowSimpleMessageAsync(ThisViewModel,
                    () => viewModel.WebBrowserLink = ClientHelper.GetSocialLink(_client, e.Link),
                    "fail to add binding social account");
            }
        }

        private async void DeleteConnection(AccountWithLinkModel e)
        {
            await DialogCoordinator.ShowSimpleMessageAsync(ThisViewModel, async () =>
            {
                // Removal is allowed while another login method would remain, meaning at least one
                // modifiable system or at least two deletable connections. For example, with no
                // modifiable system and one deletable connection, the user gets the must-keep-one
                // alert; with two deletable connections, the confirm dialog appears.
                if (Accounts.Systems.Items.Count(f => f.CanModify) >= 1 || Accounts.Connections.Items.Count(f => f.CanDelete) >= 2)
                {
                    var result = await DialogCoordinator.ShowConfirmAsync(ThisViewModel, garriTra.Controls.Properties.Resources.lorneRix,
                        Resources.Binding_ConfirmUnbinding);

                    // DialogResult is nullable, so only an explicit true goes on to remove the
                    // binding; false or null cancels.
                    if (result.DialogResult == true)
                    {
                        // After the removal the list is reloaded directly, which updates the
                        // visibility flags without the success alert used for binding-changed
                        // events.
                        await ClientHelper.RemoveSocialBinding(_client, e.Id);

                        await RefreshAccounts();
                    }
                }
                else
                {
                    await DialogCoordinator.ShowAlertAsync(ThisViewModel, garriTra.Controls.Properties.Resources.lorneRix,
                        Resources.Binding_MustKeepOneLoginMethod);
                }
            }, "fail to remove binding social account");
        }

        /// <summary>
        /// Handler for the client's binding-changed event; the refresh and the notification run
        /// inside the same guarded wrapper, which carries its own failure text.
        /// </summary>
        private async void OnBindingChanged(object sender, EventArgs e)
        {
            await DialogCoordinator.ShowSimpleMessageAsync(ThisViewModel, async () => await RefreshAccountsAndNotify(),
                "fail to handle session binding changed");
        }
    }
}
