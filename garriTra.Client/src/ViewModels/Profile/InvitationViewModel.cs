/*
 * Backs an invitation flyout: on initialization it loads invitation data from the client, and its
 * commands redeem an invitation, open a details flyout, email invites and share an invite link.
 * The Invitations value decides whether the redeem and details commands are enabled, and every
 * reload re-evaluates them. Email sending checks and sends each address on its own. Failed
 * addresses stay in Emails so they can be sent again, and invitations are reloaded only after a
 * run where every address succeeded.
 */
using garriTra.Client.Helpers;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Client.Properties;
using garriTra.Client.Web;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.TextHelper;
using garriTra.Helpers.WebHelper;
using garriTra.IoC;
using garriTra.Models.Plugin;
using garriTra.Models.Session;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Telerik.Windows.Controls;
using Container = DryIoc.IContainer;
using WebClient = garriTra.Client.Web.Client;

namespace garriTra.Client.ViewModels.Profile
{
    public class InvitationViewModel : MetroFlyoutModel
    {
        #region Ctors

        public InvitationViewModel(IMetroDialogModel viewModel, IClient client, Container container) : base(viewModel)
        {
            ViewType = typeof(Views.Profile.InvitationView);
            _client = client;
            _container = container;
        }

        #endregion

        #region Fields

        private readonly IClient _client;
        private readonly Container _container;
        private string _emails;
        private InvitationDetailsViewModel _invitationDetailsViewModel;
        private IInvitations _invitations;
        #endregion

        #region Properties

        public InvitationDetailsViewModel InvitationDetailsViewModel
        {
            get => _invitationDetailsViewModel;
            set => SetProperty(ref _invitationDetailsViewModel, value);
        }
        public IInvitations Invitations
        {
            get => _invitations;
            set
            {
                // SetProperty returns true only when the value actually changes, so the commands
                // re-query their can-execute state only then.
                if (SetProperty(ref _invitations, value))
                {
                    RedeemCommand.RaiseCanExecuteChanged();
                    ShowDetailsCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public string Emails
        {
            get => _emails;
            set
            {
                // Full-width commas and spaces become commas, and one non-overlapping pass halves
                // doubled commas. For example, "a ,  b" becomes "a,,,,b" and then "a,,b". The
                // empty entries that remain are dropped when sending.
                value = value.Replace("，", ",").Replace(" ", ",").Replace(",,", ",");
                SetProperty(ref _emails, value);
            }
        }

        #region Commands

        private DelegateCommand _redeemCommand;
        public DelegateCommand RedeemCommand => _redeemCommand ?? (_redeemCommand = new DelegateCommand(async () =>
        {
            await DialogCoordinator.ShowSimpleMessageAsync(ThisViewModel, async () => await RedeemInvitation(), "fail to redeem");
        }, () => Invitations?.Buttons?.RedeemButton?.IsEnabled == true));

        private DelegateCommand _showDetailsCommand;
        public DelegateCommand ShowDetailsCommand => _showDetailsCommand ?? (_showDetailsCommand = new DelegateCommand(() =>
        {
            // The new details model takes this flyout's dialog model. The cast needs ThisViewModel
            // to be a MyiSlideViewModel.
            var viewModel = _container.New<InvitationDetailsViewModel, IMetroDialogModel>(ThisViewModel);
            viewModel.IsOpen = true;
            ((MyiSlideViewModel)ThisViewModel).InvitationViewModel.InvitationDetailsViewModel = viewModel;
        }, () => Invitations?.Buttons?.ViewButton?.IsEnabled == true));

        private DelegateCommand _sendEmailsCommand;
        public DelegateCommand SendEmailsCommand => _sendEmailsCommand ?? (_sendEmailsCommand = new DelegateCommand(async () =>
        {
            if (string.IsNullOrEmpty(Emails))
            {
                return;
            }
            // The same source goes both to the progress dialog and to every InviteByEmails call.
            var cts = new CancellationTokenSource();
            await DialogCoordinator.ShowSimpleProgressAsync(ThisViewModel, Resources.Invite_Sending, "", async c =>
            {
                var emails = Emails.Replace("\r", ",").Replace("\n", ",").Split(',');
                var unsent_emails = emails.Where(e => !string.IsNullOrWhiteSpace(e)).Distinct().ToList();

                var error_messages = new Dictionary<string, string>();
                var count = unsent_emails.Count;
                for (var i = 0; i < count; i++)
                {
                    var email = unsent_emails[i];
                    try
                    {
                        // An invalid address is recorded like a failed send and does not stop the
                        // loop.
                        if (!EmailValidationHelper.Validate(email))
                        {
                            throw new Exception(Resources.EmailIsInvalid);
                        }
                        await _client.InviteByEmails(email, cts.Token);
                    }
                    catch (Exception ex)
                    {
                        // The keys cannot collide because the list was made distinct.
                        error_messages.Add(email, ex.Message);
                    }
                    // The progress fraction rises in equal steps. With 4 addresses it reports
                    // 0.25, 0.5, 0.75 and 1.0.
                    c.SetProgress((i + 1d) / count);
                }
                // Only the failed addresses stay in the box, and they pass through the setter's
                // normalization again.
                Emails = string.Join(",", error_messages.Keys);
                if (error_messages.Count > 0)
                {
                    // Throwing hands the combined "address: message" lines to the progress helper,
                    // so the success alert and the reload are skipped.
                    throw new Exception(string.Join("\n", error_messages.Select(e => e.Key + ": " + e.Value)) ?? "");
                }
                await DialogCoordinator.ShowAlertAsync(ThisViewModel, string.Empty, Resources.Invite_SendEmailsSuccessfully);
                // Reaching this point means nothing failed, so this check only asks whether any
                // address was sent. An input of only separators sends none.
                if (unsent_emails.Count - error_messages.Count > 0)
                {
                    await LoadInvitationsAsync();
                }
            }, "fail to send invite emails", cts);
        }));

        private DelegateCommand<IShareItem> _shareToCommand;
        public DelegateCommand<IShareItem> ShareToCommand => _shareToCommand ?? (_shareToCommand = new DelegateCommand<IShareItem>(item =>
        {
            var random = new Random();
            // The title, description and image are chosen independently at random; Random.Next(n)
            // returns 0 to n-1. The url adds the lower-cased share item name and the current
            // culture.
            var share = Invitations.Share;
            var url = $"{share.Url}&source={item.Name.ToLower()}&lang={CultureInfoHelper.GetCultureInfo()}";
            var title = share.Titles.ToList()[random.Next(share.Titles.Count())];
            var description = share.Descriptions.ToList()[random.Next(share.Descriptions.Count())];
            var imageurl = share.ImageUrls.ToList()[random.Next(share.ImageUrls.Count())];
            UrlHelper.OpenUrl(item.BuildUrl(title, description, url, imageurl));
        }));

        #endregion

        #endregion

        #region Methods

        public override async Task InitializeViewModelAsync()
        {
            await LoadInvitationsAsync();
        }

        public override void FinalizeViewModel()
        {
        }

        private async Task LoadInvitationsAsync()
        {
            var result = await _client.GetInvitation();
            // Assigning through the property refreshes the enabled state of the redeem and details
            // commands.
            Invitations = result;
        }

        private async Task RedeemInvitation()
        {
            // The concrete client type is needed for RedeemInvitation, User and
            // StartListenMessage.
            var client = (WebClient)_client;
            var result = await client.RedeemInvitation();
            // Message listening, the reload and the alert happen only when the redeem returned a
            // result and a user is present.
            if (result != null && client.User != null)
            {
                client.StartListenMessage();
                await LoadInvitationsAsync();
                await DialogCoordinator.ShowAlertAsync(ThisViewModel, Resources.Invite_RedemptionTitle, result.Description);
            }
        }

        #endregion
    }
}
