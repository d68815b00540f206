/*
 * Redeems a license key in a flyout and keeps its progress dialog open until the server reports a
 * subscription change. InitializeViewModel hooks the client's UserSubscriptionChanged event and
 * FinalizeViewModel unhooks it. The redeem command creates a new AsyncAutoResetEvent, sends the
 * key, starts message listening and waits on that event. The event handler shows a success alert,
 * sets the event to release the waiting progress task, and closes the flyout. Profile content
 * loads separately when the view model initializes asynchronously.
 */
using garriTra.Client.Helpers;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Client.Web;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Controls.Properties;
using garriTra.Models.Plugin;
using garriTra.Models.Session;
using Nito.AsyncEx;
using Prism.Commands;
using DryIoc;
using System;
using System.Management;
using System.Threading;
using System.Threading.Tasks;
using Telerik.Windows.Controls;

namespace garriTra.Client.ViewModels.Profile
{
    public class LicenseViewModel : MetroFlyoutModel
    {
        private readonly IClient _client;
        /// <summary>
        /// Replaced on each redeem attempt. It is set by the subscription handler, which ends the
        /// wait inside the progress dialog.
        /// </summary>
        private AsyncAutoResetEvent _licenseRedeemedAsyncAutoResetEvent;
        private IContainer _container;
        private string _license;
        private ProfileContent _profileContent;
        private DelegateCommand _redeemLicenseCommand;

        public LicenseViewModel(IMetroDialogModel viewModel, IClient client, IContainer container) : base(viewModel)
        {
            Header = Properties.Resources.License_Redeem;
            _client = client;
            _container = container;
        }

        public string License
        {
            get { return _license; }
            set
            {
                if (!SetProperty(ref _license, value))
                    return;
                RedeemLicenseCommand.RaiseCanExecuteChanged();
            }
        }

        public ProfileContent ProfileContent
        {
            get { return _profileContent; }
            set { SetProperty(ref _profileContent, value); }
        }

        public DelegateCommand RedeemLicenseCommand
        {
            get
            {
                // Lazily created, so the License setter and the view share one instance for
                // CanExecute updates.
                return _redeemLicenseCommand ?? (_redeemLicenseCommand = new DelegateCommand(RedeemLicenseCommandExecute, RedeemLicenseCommandCanExecute));
            }
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            // Removing the handler before adding it keeps one subscription even if initialization
            // runs more than once.
            _client.UserSubscriptionChanged -= GlobalClient_UserSubscriptionChanged;
            _client.UserSubscriptionChanged += GlobalClient_UserSubscriptionChanged;
        }

        public override async Task InitializeViewModelAsync()
        {
            ProfileContent = await ClientHelper.GetProfileContent((Web.Client) _client);
        }

        public override void FinalizeViewModel()
        {
            base.FinalizeViewModel();
            _client.UserSubscriptionChanged -= GlobalClient_UserSubscriptionChanged;
        }

        private async void RedeemLicenseCommandExecute()
        {
            await DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(DialogCoordinator,
              ThisViewModel,
              string.Empty,
              garriTra.Controls.Properties.Resources.PleaseBePatient,
              async _ =>
              {
                  // Created before the redeem call so that a subscription change arriving early
                  // sets this attempt's event. An auto-reset event that is set with no waiter
                  // stays signaled, so the later WaitAsync returns at once.
                  _licenseRedeemedAsyncAutoResetEvent = new AsyncAutoResetEvent();                  
                  // When redemption returns false, the progress action ends without waiting and
                  // the flyout stays open.
                  if (await ClientHelper.RedeemLicense(_client, License))
                  {
                      _client.StartListenMessage();
                      // Keeps the "please be patient" progress visible until
                      // GlobalClient_UserSubscriptionChanged signals.
                      await _licenseRedeemedAsyncAutoResetEvent.WaitAsync();
                  }
              },
              "fail to redeem license",
              new CancellationTokenSource());
        }

        private bool RedeemLicenseCommandCanExecute()
        {
            // Enables redeeming only for a non-empty key, so null or "" disables the button.
            return !string.IsNullOrEmpty(License);
        }

        private async void GlobalClient_UserSubscriptionChanged(object sender, garriTra.Models.Event.PropertyChangedEventArgs<ISubscriptions> e)
        {
            await DialogCoordinator.ShowAlertAsync(ThisViewModel, garriTra.Controls.Properties.Resources.lorneRix, Properties.Resources.License_RedeemedSuccessfully);
            // The null check covers a subscription change that arrives before any redeem attempt
            // has created the event. The alert is awaited first, so the progress wait ends only
            // after the user dismisses it.
            _licenseRedeemedAsyncAutoResetEvent?.Set();
            IsOpen = false;
        }
    }
}
