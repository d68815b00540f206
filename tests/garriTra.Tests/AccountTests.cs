// Tests of the client's account screens (037 ViewModels/Account, ViewModels/Common): their verification
// codes, sign-up, passwords and bindings, through the client the add-in's start registers, against the
// stand-in web service (which "sends" the codes into its outbox).
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using garriTra.Client.Helpers;
using garriTra.Models.User.Account;
using garriTra.Models.User.Login;
using garriTra.WebService;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Office.Interop.PowerPoint;
using Moq;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Plugin.Messenger;
using Newtonsoft.Json.Linq;
using Xunit;
using CoreClient = garriTra.Models.Client.Session.IClient;
using WebClient = garriTra.Client.Web.Client;

namespace garriTra.Tests
{
    [Collection("client")]
    public class AccountTests : IDisposable
    {
        private readonly WebServer server = AddinStart.StartWebServer();
        private readonly string appKey = Guid.NewGuid().ToString("N");
        private WebClient client;

        public void Dispose()
        {
            // neither the device nor the session a test signed in with is kept for the next start
            client?.ResetSession().Wait();
            AppKeyManager.Instance.Reset();
            server.Dispose();
        }


        /// <summary>
        /// The add-in started on the stand-in web service, on a device registered there before (its app
        /// key stored, as the client keeps it).
        /// </summary>
        private async Task<WebClient> StartAsync()
        {
            server.Data.Devices["account-tests"] = appKey;
            AppKeyManager.Instance.Save(appKey);
            await AddinStart.StartOnServerAsync(server);
            client = (WebClient) Mvx.IoCProvider.Resolve<CoreClient>();
            await client.WaitLoginCompleteAsync();
            await client.ResetSession();
            return client;
        }

        /// <summary>
        /// Started and signed in as the data's user: the test plays the sign-in page that signed in, whose
        /// code the web service pushes to the device.
        /// </summary>
        private async Task<WebClient> StartSignedInAsync()
        {
            await StartAsync();
            var code = Guid.NewGuid().ToString("N");
            server.Data.Codes[code] = "1001";
            server.Data.Post(appKey, "{\"event\":\"signedIn\",\"body\":{\"code\":\"" + code + "\"}}");
            await client.Loop();
            // (the user's profile, with its icons, is WPF's and is not read here)
            Assert.NotNull(await client.GetSession());
            return client;
        }

        private JObject User(string address) =>
            server.Data.Array("users").OfType<JObject>().SingleOrDefault(u => (string) u["email"] == address || (string) u["phone"] == address);

        [Fact]
        public async Task ASentCodeCarriesTheServersIntervalForTheCountdown()
        {
            // (the verification dialog's send command goes through 039's message helper, whose MahApps
            // dialog settings Mono cannot load once another test failed to: the call it makes is tested)
            await StartSignedInAsync();
            var sent = await client.SendCode(AccountOperation.Bind, AccountType.Phone, "13800138000");

            // the dialog counts down from this before another code may be sent
            Assert.Equal(60, sent.Interval);
            Assert.Matches("^[0-9]{6}$", server.Data.SentCodes["13800138000"]);
        }

        [Fact]
        public async Task BindingsNeedASignedInUser()
        {
            await StartAsync();
            await Assert.ThrowsAsync<InvalidDataException>(() => client.SendCode(AccountOperation.Bind, AccountType.Phone, "13800138000"));
            Assert.False(server.Data.SentCodes.ContainsKey("13800138000"));
        }

        [Fact]
        public async Task SignUpAndForgottenPasswordCodesAreNotSentWithoutACaptcha()
        {
            // the dialogs of sign-up and forgotten password ask for no captcha, which the web service's
            // codes for them need
            await StartAsync();
            await Assert.ThrowsAsync<InvalidDataException>(() => client.SendCode(AccountOperation.Signup, AccountType.Email, "new@localhost"));
            await Assert.ThrowsAsync<InvalidDataException>(() => client.SendCode(AccountOperation.ForgotPassword, AccountType.Email, "demo@localhost"));
            Assert.Empty(server.Data.SentCodes);
        }

        [Fact]
        public async Task ASignedInUserBindsAPhoneNumber()
        {
            await StartSignedInAsync();
            // an e-mail address is no phone number
            await Assert.ThrowsAsync<InvalidDataException>(() => client.SendCode(AccountOperation.Bind, AccountType.Phone, "other@localhost"));
            await client.SendCode(AccountOperation.Bind, AccountType.Phone, "13800138000");

            // a wrong code binds nothing
            await Assert.ThrowsAsync<InvalidDataException>(() =>
                client.NewBinding(AccountOperation.Bind, AccountType.Phone, "13800138000", "000000x", null, null, false));
            Assert.Null(User("13800138000"));

            await client.NewBinding(AccountOperation.Bind, AccountType.Phone, "13800138000",
                server.Data.SentCodes["13800138000"], null, null, false);
            Assert.Equal("demo@localhost", (string) User("13800138000")["email"]);
        }

        [Fact]
        public async Task ASignedInUserMovesTheEmailBindingWithBothCodes()
        {
            await StartSignedInAsync();
            await client.SendCode(AccountOperation.ChangeBinding1, AccountType.Email, "demo@localhost");
            await client.SendCode(AccountOperation.ChangeBinding2, AccountType.Email, "moved@localhost");
            var oldCode = server.Data.SentCodes["demo@localhost"];
            var newCode = server.Data.SentCodes["moved@localhost"];

            // the codes the other way round move nothing
            await Assert.ThrowsAsync<InvalidDataException>(() =>
                client.ChangeBinding(AccountOperation.ChangeBinding2, AccountType.Email, "moved@localhost", newCode, oldCode));
            await client.ChangeBinding(AccountOperation.ChangeBinding2, AccountType.Email, "moved@localhost", oldCode, newCode);

            Assert.Null(User("demo@localhost"));
            Assert.Equal("1001", (string) User("moved@localhost")["id"]);
        }

        [Fact]
        public async Task TheAccountsPasswordCodeGoesToItsOwnAddressAndThePasswordsAreCheckedFirst()
        {
            await StartSignedInAsync();
            await Assert.ThrowsAsync<InvalidDataException>(() => client.SendCode(AccountOperation.ResetPassword, AccountType.Email, "other@localhost"));
            await client.SendCode(AccountOperation.ResetPassword, AccountType.Email, "demo@localhost");
            var code = server.Data.SentCodes["demo@localhost"];

            await Assert.ThrowsAsync<NullReferenceException>(() =>
                client.NewBinding(AccountOperation.ResetPassword, AccountType.Email, "demo@localhost", " ", "secret123", "secret123", false));
            // at least eight characters with letters and digits, typed twice alike
            await Assert.ThrowsAsync<InvalidDataException>(() =>
                client.NewBinding(AccountOperation.ResetPassword, AccountType.Email, "demo@localhost", code, "short1", "short1", false));
            await Assert.ThrowsAsync<Exception>(() =>
                client.NewBinding(AccountOperation.ResetPassword, AccountType.Email, "demo@localhost", code, "secret123", "secret124", false));
            // the code is right, but the web service sets no passwords: its refusal is the message
            var refused = await Assert.ThrowsAsync<InvalidDataException>(() =>
                client.NewBinding(AccountOperation.ResetPassword, AccountType.Email, "demo@localhost", code, "secret123", "secret123", false));
            Assert.Equal("/user/password is not offered by this service", refused.Message);
        }
    }
}
