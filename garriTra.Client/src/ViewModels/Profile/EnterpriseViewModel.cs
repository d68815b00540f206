/*
 * Shows the current user's enterprise profile in a flyout and offers commands to join, leave or
 * manage the enterprise, or to open an advertisement. Async initialization loads the profile from
 * the client, then subscribes to subscription changes, which reload it while a user is present.
 * Finalization removes that handler and closes any open join dialog. Each client call runs inside
 * DialogCoordinator.ShowSimpleMessageAsync along with a failure message, and each command is
 * created on first access and cached.
 */
using System;
using Prism.Commands;
using garriTra.Client.Helpers;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Client.Properties;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Models.Event;
using garriTra.Models.Plugin;
using garriTra.Models.Session;
using System.Threading.Tasks;
using DryIoc;
using garriTra.IoC;

namespace garriTra.Client.ViewModels.Profile
{
	public class EnterpriseViewModel : MetroFlyoutModel
	{
		private readonly IClient _client;
		private readonly IContainer _container;
		private EnterpriseModel _enterprise;
		private DelegateCommand _joinEnterpriseCmd;
		/// <summary>
		/// Keeps the most recently opened join dialog, so it can be closed when another one opens
		/// and when this flyout is finalized.
		/// </summary>
		private JoinEnterpriseViewModel _joinEnterpriseViewModel;
		private DelegateCommand<string> _leaveEnterpriseCmd;
		private DelegateCommand<IAction> _manageEnterpriseCmd;
		private DelegateCommand<IAction> _openAdvertisementCmd;

		public EnterpriseViewModel(IMetroDialogModel viewModel, IClient client, IContainer container) : base(viewModel)
		{
			ViewType = typeof(Views.Profile.EnterpriseView);
			_client = client;
			_container = container;
		}

		public EnterpriseModel Enterprise
		{
			get => _enterprise;
			set => SetProperty(ref this._enterprise, value);
		}

        public JoinEnterpriseViewModel JoinEnterpriseViewModel
        {
            get => _joinEnterpriseViewModel;
            set => SetProperty(ref this._joinEnterpriseViewModel, value);
        }

        /// <summary>
        /// Closes any previous join dialog first, so this flyout has at most one open. The header
        /// is the join button's content, which is null while the profile or its buttons are not
        /// loaded.
        /// </summary>
        public DelegateCommand JoinEnterpriseCommand => _joinEnterpriseCmd ?? (_joinEnterpriseCmd = new DelegateCommand(() =>
        {
            if (JoinEnterpriseViewModel != null)
            {
                JoinEnterpriseViewModel.IsOpen = false;
            }

            // The container builds the dialog with this view model as its parent dialog model.
            var joinEnterpriseViewModel = _container.New<JoinEnterpriseViewModel, IMetroDialogModel>(ThisViewModel);
            ((MetroDialogModel)joinEnterpriseViewModel).Header = Enterprise?.Buttons?.JoinButton?.Content;
            joinEnterpriseViewModel.IsOpen = true;

            JoinEnterpriseViewModel = joinEnterpriseViewModel;
        }));

        public DelegateCommand<string> LeaveEnterpriseCommand => _leaveEnterpriseCmd ?? (_leaveEnterpriseCmd = new DelegateCommand<string>(async dialogDescription =>
        {
            var result =
                await DialogCoordinator.ShowConfirmAsync(ThisViewModel, garriTra.Controls.Properties.Resources.lorneRix, dialogDescription, null).ConfigureAwait(true);
            // Only an explicit true continues, so a false or null result, such as a dismissed
            // dialog, leaves nothing changed.
            if (result.DialogResult != true)
            {
                return;
            }

            // Leaving and refreshing run as one guarded call, so the profile reloads only after
            // the leave request has completed.
            await DialogCoordinator.ShowSimpleMessageAsync(ThisViewModel, () => LeaveEnterpriseAndRefresh(), "fail to leave enterprise").ConfigureAwait(true);
        }));

		public DelegateCommand<IAction> ManageEnterpriseCommand => _manageEnterpriseCmd ?? (_manageEnterpriseCmd =
			new DelegateCommand<IAction>(async e => {  
                // The action parameter goes to the client unchecked.
                await DialogCoordinator.ShowSimpleMessageAsync(ThisViewModel, () => { _client.HandleAction(e); }, "fail to goto manage enterprise").ConfigureAwait(true);
            }));

        public DelegateCommand<IAction> OpenAdvertisementCommand => _openAdvertisementCmd ?? (_openAdvertisementCmd =
            new DelegateCommand<IAction>(async e => {
                await DialogCoordinator.ShowSimpleMessageAsync(ThisViewModel, () => { _client.HandleAction(e); }, "fail to open advertisement").ConfigureAwait(true);
            }));

        public override void InitializeViewModel()
        {
        }

        public override async Task InitializeViewModelAsync()
        {
            await Refresh().ConfigureAwait(true);
            // The handler is attached only after the first load finishes, so changes raised during
            // that load trigger no second reload.
            _client.UserSubscriptionChanged += OnUserSubscriptionChanged;
        }

        public override void FinalizeViewModel()
        {
            // Detaching stops the client from holding this view model through its event and
            // refreshing it after the flyout closes.
            _client.UserSubscriptionChanged -= OnUserSubscriptionChanged;
            if (JoinEnterpriseViewModel != null)
            {
                JoinEnterpriseViewModel.IsOpen = false;
            }

            base.FinalizeViewModel();
        }

        /// <summary>
        /// This is async void because it is an event handler. When no user is set, the profile is
        /// not reloaded.
        /// </summary>
        private async void OnUserSubscriptionChanged(object sender, PropertyChangedEventArgs<ISubscriptions> e)
        {
            if (_client.User != null)
            {
                await Refresh().ConfigureAwait(true);
            }
        }

        internal async Task Refresh()
        {
            await DialogCoordinator.ShowSimpleMessageAsync(ThisViewModel, () => LoadEnterpriseProfile(), "fail to get enterprise profile").ConfigureAwait(true);
        }

        private async Task LeaveEnterpriseAndRefresh()
        {
            await _client.LeaveEnterprise().ConfigureAwait(true);
            await Refresh().ConfigureAwait(true);
        }

        private async Task LoadEnterpriseProfile()
        {
            // The whole profile object is replaced, and SetProperty raises the change notification
            // that the view binds to.
            Enterprise = await _client.GetEnterpriseProfile().ConfigureAwait(true);
        }
    }
}
