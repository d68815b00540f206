// Tests of the client's account window (037's ViewModels/Profile) against the stand-in web service, for
// a user who signed in earlier on this machine: the service holds that session and the client finds its
// token where it keeps it. The replies
// that carry WPF types (the user's account icon, the share icons of the invitations, the coloured
// buttons of the licence and company pages) cannot be read under Mono, so those pages are not
// loaded here.
using System;
using System.Linq;
using System.Threading.Tasks;
using garriTra.Client.Helpers;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Client.ViewModels.Profile;
using garriTra.Controls.Models;
using garriTra.Models.Session;
using garriTra.WebService;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Office.Interop.PowerPoint;
using Moq;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Plugin.Messenger;
using Xunit;
using CoreClient = garriTra.Models.Client.Session.IClient;
using WebClient = garriTra.Client.Web.Client;

namespace garriTra.Tests
{
    // the stored sign-in token is shared with the client's tests (Mono's registry)
    [Collection("client")]
    public class ProfileTests : IDisposable
    {
        private const string SessionId = "profile-tests-session";

        private readonly WebServer server = AddinStart.StartWebServer();
        private WebClient client;

        public void Dispose()
        {
            client?.StopListenMessage();
            client?.Dispose();
            UserTokenManager.Instance.Reset();
            server.Dispose();
        }


        /// <summary>
        /// Starts the add-in on the stand-in and signs the user 1001 in with the stored token (reading
        /// the user record then fails under Mono, see above; the session stays).
        /// </summary>
        private async Task<WebClient> StartSignedInAsync()
        {
            server.Data.Sessions[SessionId] = "1001";
            UserTokenManager.Instance.Save(new UserTokenModel(SessionId));
            await AddinStart.StartOnServerAsync(server);
            client = (WebClient) Mvx.IoCProvider.Resolve<CoreClient>();
            // signing in takes the stored token; the user record read after it needs WPF
            await Assert.ThrowsAnyAsync<TypeLoadException>(() => client.RefreshSession());
            return client;
        }

        /// <summary>
        /// The page that opens the panels (the account window holds WPF fields, which Mono cannot load).
        /// </summary>
        private static IMetroDialogModel NewOwner()
        {
            var owner = new Mock<IMetroDialogModel>();
            owner.Setup(o => o.DialogCoordinator).Returns(new Mock<IDialogCoordinator>().Object);
            owner.Setup(o => o.ThisViewModel).Returns(() => owner.Object);
            return owner.Object;
        }

        [Fact]
        public async Task AnOrderGetsAPayLinkButTheUserStaysFree()
        {
            // the payment panel's calls (its own refreshes go through the dialog helpers, whose
            // MahApps settings hold WPF types)
            var client = await StartSignedInAsync();

            var products = await ClientHelper.GetProducts(client);
            Assert.Equal(2, products.Items.Count());
            Assert.Equal(1, products.Default);
            Assert.Equal("alipay", products.Payments.First().Id);

            // three months of the first product
            var charge = await ClientHelper.GetOrderCharge(client, 1, 3, null, "alipay");
            Assert.Equal(59.70, charge.Charge.ActualAmount, 2);

            // the order Pay places: its link opens in the account window's browser
            var link = await ClientHelper.GetPaymentUrl(client, 1, 3, "alipay", String.Empty, true);
            Assert.Equal(OrderLinkKind.Embed, link.Type);
            var order = Assert.Single(server.Data.Orders.Values);
            Assert.Equal(server.BaseAddress + "order?id=" + (string) order["id"], link.Link);

            // nothing is paid: the order stays unpaid and the paid feature stays closed
            Assert.False((bool) order["paid"]);
            Assert.False((await client.ValidateFunction("JoinImages")).Valid);
        }

        [Fact]
        public void PayingNeedsTheAgreement()
        {
            var payment = new PaymentViewModel(NewOwner(), new Mock<IClient>().Object);

            Assert.True(payment.PayCommand.CanExecute());
            payment.IsAgreePremiumProtocol = false;
            Assert.False(payment.PayCommand.CanExecute());
        }

        [Fact]
        public async Task TheLicenceIsRefused()
        {
            var client = await StartSignedInAsync();

            // what the licence page sends when its button is pressed; the paid feature stays closed
            Assert.False(await ClientHelper.RedeemLicense(client, "ANY-CODE"));
            Assert.False((await client.ValidateFunction("JoinImages")).Valid);
        }

        [Fact]
        public async Task ARefusedCompanyCodeFailsTheJoinWithTheServiceMessage()
        {
            var client = await StartSignedInAsync();

            // what the join page's Apply sends: a refusal fails it, so the page stays open with the message
            var refused = await Assert.ThrowsAsync<System.IO.InvalidDataException>(() => ClientHelper.JoinEnterprise(client, "ANY-CODE", ""));
            Assert.Contains("/enterprise/code", refused.Message);
        }

        [Fact]
        public void AShareLinkCarriesTheWholeTitle()
        {
            var item = new ShareItemModel("weibo", "Weibo", null, "https://share.example/?title={0}&summary={1}&url={2}&pic={3}", false);

            var link = item.BuildUrl("Tips & tricks", "Slides", "http://localhost/invite", "http://localhost/share.png");
            Assert.StartsWith("https://share.example/?title=Tips%20%26%20tricks&summary=Slides&url=", link);
        }

        [Fact]
        public async Task TheInvitationDetailsListTheInvitedUsers()
        {
            var client = await StartSignedInAsync();

            // what the page loads when it opens (the page names its WPF view, which Mono cannot load)
            var invitedUsers = await ClientHelper.GetInvitedUsers(client);
            Assert.Equal(0, invitedUsers.InvitedCount);
            Assert.Empty(invitedUsers.Items);
        }
    }
}
