/*
 * Backs the invite panel by loading the user's invite record from the web client and deciding,
 * from its status, which actions and promotions are available. It also offers social sharing,
 * copying the share link, sending invites by e-mail and exchanging the award. Loading runs
 * RefreshInviteInfo, then LoadInviteInfoOnDispatcher, then LoadInviteInfo, and assigning
 * InviteInfo is what updates the status flags and command states. A fully successful e-mail send
 * or a successful exchange ends by reloading the invite record. The share and copy commands read
 * InviteInfo, so they need a completed load first.
 */
using GalaSoft.MvvmLight.Command;
using garriTra.Helpers.WebHelper;
using garriTra.Models.User.Info;
using System.Windows;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using System.Threading;
using MahApps.Metro.Controls.Dialogs;
using garriTra.Models.Plugin;
using garriTra.Models.User.Invite;
using GalaSoft.MvvmLight.Threading;
using garriTra.Client.Web;
using garriTra.Controls.Models;
using System.Threading.Tasks;
using garriTra.Client.Properties;
using System.Linq;
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.TextHelper;
using garriTra.Models.User.Login;

namespace garriTra.Client.ViewModels.Profile
{
    public partial class InviteViewModel : MetroFuncDialogModel
    {
        #region Fields
        /// <summary>
        /// _exchangeEnable and _detailsVisible are the CanExecute answers for ExchangeCommand and
        /// ShowDetailsCommand; only the InviteInfo setter writes them.
        /// </summary>
        bool _exchangeEnable;
        RelayCommand _copyToClipboardCommand;
        string _emails;
        RelayCommand _exchangeCommand;
        InviteInfoModel _inviteInfo;
        bool _isMarketPromotionVisible;
        bool _detailsVisible;
        bool _isWeChatQrCodeVisible;
        MyInviteViewModel _myInviteViewModel;


        RelayCommand _sendEmailsCommand;
        RelayCommand<SocialShare> _shareToCommand;
        RelayCommand _showDetailsCommand;
        ObservableCollection<SocialShare> _socials;
        string _weChatShareUrl;
        #endregion

        /// <summary>
        /// Chains to the three-argument constructor, passing null for every argument.
        /// </summary>
        public InviteViewModel() : this(null, null, null) {
        }

        #region Props
        public InviteInfoModel InviteInfo {
            get { return _inviteInfo; }
            set {
                // The derived flags are recomputed only when Set reports a changed value. For
                // Accepted, the promotion, details and exchange all turn on; for Rewarded, the
                // promotion and details turn on but exchange stays off; for WaitingFor, details
                // and exchange are off.
                if (Set(() => InviteInfo, ref _inviteInfo, value)) {
                    IsMarketPromotionVisible = value.Status == InviteStatus.Accepted || value.Status == InviteStatus.Rewarded;
                    _detailsVisible = value.Status != InviteStatus.WaitingFor;
                    _exchangeEnable = value.Status == InviteStatus.Accepted;
                    // The fields are written directly, so these raises are what make bound buttons
                    // re-query CanShowDetails and CanExchange; without them the buttons keep their
                    // old enabled state.
                    ShowDetailsCommand.RaiseCanExecuteChanged();
                    ExchangeCommand.RaiseCanExecuteChanged();

                }
            }
        }

        public MyInviteViewModel MyInviteViewModel {
            get { return _myInviteViewModel; }
            set { Set(() => MyInviteViewModel, ref _myInviteViewModel, value); }
        }

        /// <summary>
        /// Fixed to the WeChatLoginViewModel type whatever the invite state is.
        /// </summary>
        public Type LoginMethodType {
            get { return typeof(WeChatLoginViewModel); }
        }

        public RelayCommand ShowDetailsCommand {
            get {
                return _showDetailsCommand ?? (_showDetailsCommand = new RelayCommand(ClickShowDetails,
                    CanShowDetails));
            }
        }

        public RelayCommand ExchangeCommand {
            get { return _exchangeCommand ?? (_exchangeCommand = new RelayCommand(ClickExchange, CanExchange)); }
        }

        public RelayCommand SendEmailsCommand {
            get { return _sendEmailsCommand ?? (_sendEmailsCommand = new RelayCommand(ClickSendEmails)); }
        }

        public string Emails {
            get { return _emails; }
            set {
                // Normalises the full-width comma, the full-width semicolon and the ASCII
                // semicolon to commas, so "a;b；c" is stored as "a,b,c".
                value =
                    value.Replace("，", ",")
                        .Replace("；", ",")
                        .Replace(";", ",");
                Set(() => Emails, ref _emails, value);
            }
        }

        public ObservableCollection<SocialShare> Socials {
            get { return _socials; }
            set { Set(() => Socials, ref _socials, value); }
        }

        public RelayCommand<SocialShare> ShareToCommand {
            get {
                return _shareToCommand ??
                       (_shareToCommand =
                           new RelayCommand<SocialShare>(ClickShareTo));
            }
        }

        public RelayCommand CopyToClipboardCommand {
            get {
                return _copyToClipboardCommand ?? (_copyToClipboardCommand = new RelayCommand(ClickCopyToClipboard));
            }
        }

        public string WeChatShareUrl {
            get { return _weChatShareUrl; }
            set { Set(() => WeChatShareUrl, ref _weChatShareUrl, value); }
        }

        public bool IsWeChatQrCodeVisible {
            get { return _isWeChatQrCodeVisible; }
            set { Set(() => IsWeChatQrCodeVisible, ref _isWeChatQrCodeVisible, value); }
        }

        public bool IsMarketPromotionVisible {
            get { return _isMarketPromotionVisible; }
            set { Set(() => IsMarketPromotionVisible, ref _isMarketPromotionVisible, value); }
        }
        #endregion

        #region Commands

        bool CanExchange() {
            return _exchangeEnable;
        }

        bool CanShowDetails() {
            return _detailsVisible;
        }

        async void ClickExchange() {
            // Passes ExchangeAward to the message helper as its callback, along with the
            // Invite_ExchangeMyAward text.
            await DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(DialogCoordinator, ThisViewModel, () => ExchangeAward(),
                                                                        Resources.Invite_ExchangeMyAward, MessageDialogStyle.Affirmative,
                                                                        null);
        }

        void ClickShowDetails() {
            // ThisViewModel must be a MyiSlideViewModel, or the cast throws. The new details
            // dialog is stored on that object's InviteViewModel rather than directly on this
            // instance.
            MyInviteViewModel myInviteViewModel = new MyInviteViewModel(DialogCoordinator, Host, ThisViewModel) {
                IsOpen = true
            };
            ((MyiSlideViewModel)ThisViewModel).InviteViewModel.MyInviteViewModel = myInviteViewModel;
        }

        void ClickShareTo(SocialShare e) {
            // The query names the network as its lowercased enum name and adds the current
            // culture.
            string url = string.Format("{0}?type=inviter&from={1}&lang={2}", InviteInfo.ShareUrl, e.Type.ToString().ToLower(), CultureInfoHelper.GetCultureInfo());
            // WeChat is shared by showing the QR code bound to WeChatShareUrl, so the composed url
            // is not opened for it.
            if (e.Type == AccountType.WeChat) {
                IsWeChatQrCodeVisible = true;
                return;
            }
            // Each of the title, description and image is picked independently at random from its
            // own array, so one share can mix entries from different indices.
            var rm = new Random();
            UrlHelper.OpenUrl(e.BuildUrl(InviteInfo.ShareTitle[rm.Next(InviteInfo.ShareTitle.Length)],
                                         InviteInfo.ShareDescription[rm.Next(InviteInfo.ShareDescription.Length)], url,
                                         InviteInfo.ShareImageUrl[rm.Next(InviteInfo.ShareImageUrl.Length)]));
        }

        void ClickCopyToClipboard() {
            // Any exception from the clipboard is swallowed, so the command reports nothing when
            // copying fails.
            try {
                Clipboard.SetText(InviteInfo.ShareUrl);
            } catch (Exception) { }
        }

        async void ClickSendEmails() {
            // An empty or null list does nothing, with no dialog shown.
            if (string.IsNullOrEmpty(Emails))
                return;
            // The same source is handed to the progress dialog and to each request, linking the
            // Cancel button to the tokens the requests receive.
            var ps = new CancellationTokenSource();
            await
                DialogCoordinatorProgressHelper.ShowSimpleProgressAsync(DialogCoordinator, ThisViewModel,
                                                                        Resources.Invite_Sending, "",
                                                                        (controller =>
                                                                            DoSendEmailsAsync(controller, ps)),
                                                                        Resources.Cancel,
                                                                        ps);
        }

        async Task DoSendEmailsAsync(ProgressDialogController controller, CancellationTokenSource source) {
            var emails =
                Emails.Replace("，", ",")
                    .Replace("；", ",")
                    .Split(new[] { ',' })
                    .Where(s => !string.IsNullOrWhiteSpace(s))
                    .Distinct().ToList();
            var dic = new Dictionary<string, string>();
            var count = emails.Count;
            for (var i = 0; i < count; i++) {
                var email = emails[i];
                try {
                    // An invalid address is turned into an exception, so it lands in dic alongside
                    // server failures.
                    if (!EmailValidationHelper.Validate(email))
                        throw new Exception(Resources.EmailIsInvalid);
                    await ((Web.Client)Client).InviteByEmails(email, source.Token);
                } catch (Exception exc) {
                    dic.Add(email, exc.Message);
                } finally {
                    // The update sits in finally, so progress advances whether an address succeeds
                    // or fails. With two addresses it goes 0.5 and then 1.0.
                    controller.SetProgress((i + 1) * 1.0 / count);
                }
            }
            // Only failed addresses are left in the box, ready for a retry; after a full success
            // it becomes empty.
            Emails = string.Join(",", dic.Keys);
            if (dic.Count > 0) {
                // If any address failed, the method throws with "address ：message" pairs, so the
                // success message and the refresh below are skipped even when some invites went
                // out.
                throw new Exception(string.Join("，",
                                                dic.Select(pair => pair.Key + " ：" + pair.Value)) ?? "");
            }
            await DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(DialogCoordinator, ThisViewModel, string.Empty,
                                                                        Resources.Invite_SendEmailsSuccessfully);
            // This line is reached only with dic empty, so it refreshes whenever at least one
            // address was sent.
            if (emails.Count - dic.Count > 0) {
                await RefreshInviteInfo();
            }
        }

        #endregion

        #region For Fun

        async Task ExchangeAward() {
            var client = (Web.Client)Client;
            // A false result returns silently, with no refresh and no message.
            bool success = await client.ExchangeAward();
            if (!success)
                return;
            // User info is refreshed before the message is built, so the nickname and expiration
            // it shows come from the updated User.
            await client.RefreshUserInfo();
            await RefreshInviteInfo();
            UserModel user = client.User;
            await DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(DialogCoordinator, ThisViewModel,
                                                                        Resources.Invite_ExchangedTitle,
                                                                        string.Format(
                                                                           Resources.Invite_ExchangedMessage,
                                                                            user.Nickname, user.Expiration), MessageDialogStyle.Affirmative);
        }

        #endregion

        #region Methods

        public async override void InitializeViewModel() {
            await RefreshInviteInfo();
        }

        async Task RefreshInviteInfo() {
            await DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(DialogCoordinator, ThisViewModel, () => LoadInviteInfoOnDispatcher(),
                                                                        string.Empty, MessageDialogStyle.Affirmative,
                                                                        null);
        }

        async Task LoadInviteInfoOnDispatcher() {
            Task loadTask = null;
            // The awaited DispatcherHelper.RunAsync runs the lambda on the UI thread, so the
            // InviteInfo setter and its CanExecuteChanged raises happen there. loadTask is
            // assigned only once that lambda has run; awaiting it afterwards waits for the network
            // load itself.
            await DispatcherHelper.RunAsync(() => { loadTask = LoadInviteInfo(); });
            await loadTask;
        }

        async Task LoadInviteInfo() {
            InviteInfoModel model = await ((Web.Client)Client).GetInviteInfo();
            InviteInfo = model;
            // The WeChat link is ShareUrl followed by "&type=wechat", the lowercased enum name.
            WeChatShareUrl = InviteInfo.ShareUrl + "&type=" + AccountType.WeChat.ToString().ToLower();
        }

        public override void FinalizeViewModel() {
        }
        #endregion
    }
}
