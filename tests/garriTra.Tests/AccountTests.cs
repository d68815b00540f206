// Tests of the client's account screens (037 ViewModels/Account, ViewModels/Common): their verification
// codes, sign-up, passwords and bindings, through the client the add-in's start registers, against the
// stand-in web service (which "sends" the codes into its outbox).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using garriTra.Client.Helpers;
using garriTra.Client.ViewModels.Common;
using garriTra.Models.User.Account;
using garriTra.Models.User.Login;
using garriTra.WebService;
using GalaSoft.MvvmLight.Threading;
using MahApps.Metro.Controls.Dialogs;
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

        private static System.Configuration.ApplicationSettingsBase ClientSettings =>
            (System.Configuration.ApplicationSettingsBase) typeof(WebClient).Assembly
                .GetType("garriTra.Client.Properties.Settings").GetProperty("Default").GetValue(null);

        /// <summary>
        /// The add-in started on the stand-in web service, on a device registered there before (its app
        /// key stored, as the client keeps it).
        /// </summary>
        private async Task<WebClient> StartAsync()
        {
            server.Data.Devices["account-tests"] = appKey;
            AppKeyManager.Instance.Save(appKey);
            MvxSingleton.ClearAllSingletons();
            var ioc = MvxIoCProvider.Initialize();
            ioc.RegisterSingleton<ILogger>(NullLogger.Instance);
            ioc.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
            ioc.RegisterSingleton(new Mock<MvvmCross.Navigation.IMvxNavigationService>().Object);
            AddinStart.RegisterPresenterWithoutWindows(ioc);
            ClientSettings["OverriddenHost"] = server.BaseAddress;
            try
            {
                await AddinStart.StartAsync(new ApplicationClass());
            }
            finally
            {
                ClientSettings["OverriddenHost"] = "";
            }
            client = (WebClient) Mvx.IoCProvider.Resolve<CoreClient>();
            await client.WaitLoginCompleteAsync();
            await client.ResetSession();
            return client;
        }

        /// <summary>
        /// Started and signed in as the data's user: the stand-in refuses sign-in, so the test plays the
        /// browser that signed in, whose code the web service pushes to the device.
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
        public async Task SendingACodeCountsDownFromTheServersInterval()
        {
            await StartSignedInAsync();
            DispatcherHelper.Initialize();
            string error = null;
            var coordinator = new Mock<IDialogCoordinator>();
            coordinator.Setup(c => c.ShowMessageAsync(It.IsAny<object>(), It.IsAny<string>(), It.IsAny<string>(), It.IsAny<MessageDialogStyle>(), It.IsAny<MetroDialogSettings>()))
                .Callback<object, string, string, MessageDialogStyle, MetroDialogSettings>((context, title, message, style, settings) => error = message)
                .ReturnsAsync(MessageDialogResult.Affirmative);
            var verification = new VerificationViewModel(coordinator.Object, null,
                () => client.SendCode(AccountOperation.Bind, AccountType.Phone, "13800138000"), null);
            try
            {
                verification.SendCodeCommand.Execute(null);
                for (var i = 0; i < 100 && !verification.IsSended; i++)
                    await Task.Delay(50);

                Assert.True(verification.IsSended, error);
                // no second code until the countdown of the server's interval has run out
                Assert.False(verification.CanSend);
                Assert.False(verification.SendCodeCommand.CanExecute(null));
                Assert.Matches("^[0-9]{6}$", server.Data.SentCodes["13800138000"]);
            }
            finally
            {
                // no UI thread runs the countdown here: its timer is stopped with the test
                ((System.Timers.Timer) typeof(VerificationViewModel).GetField("_sendTimer", BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(verification)).Dispose();
                DispatcherHelper.Reset();
            }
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
            // the code is right, but the web service keeps no passwords
            var refused = await Assert.ThrowsAsync<InvalidDataException>(() =>
                client.NewBinding(AccountOperation.ResetPassword, AccountType.Email, "demo@localhost", code, "secret123", "secret123", false));
            Assert.StartsWith("/user/password:", refused.Message);
        }
    }
}
