// Tests of the client part (037): its REST Session against the stand-in web service, started on
// 127.0.0.1 at a free port.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using garriTra.Client.Models.Http;
using garriTra.Client.Models.Http.Request.Body;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Models.Session;
using garriTra.Models.Session.Content;
using garriTra.WebService;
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
using ButtonsReply = garriTra.Models.Client.Session.Response<System.Collections.Generic.List<garriTra.Models.Client.Session.RibbonButton>>;
using ErrorCode = garriTra.WebService.ErrorCode;

namespace garriTra.Tests
{
    [Collection("client")]
    public class ClientTests : IDisposable
    {
        private readonly WebServer server;
        private readonly Session session;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "garriTra.ClientTests." + Guid.NewGuid().ToString("N"));

        public ClientTests()
        {
            server = AddinStart.StartWebServer();
            session = new Session(server.BaseAddress);
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            session.Dispose();
            server.Dispose();
            Directory.Delete(folder, true);
        }

        /// <summary>The reply envelope as the client reads it.</summary>
        private class Reply<T> : Response<T>
        {
            public Reply(T body, long time, ErrorModel error = null, List<ActionModel> actions = null)
                : base(body, time, error, actions)
            {
            }
        }

        [Fact]
        public async Task SessionRegistersTheDeviceAndSendsItsAppKey()
        {
            var device = await session.Request<Reply<DeviceModel>>(HttpMethod.Post, "/device", new { hardwareId = "HW-CLIENT" });
            Assert.True(device.IsSuccessful);
            Assert.False(string.IsNullOrEmpty(device.Body.AppKey));
            session.SetAppKey(device.Body.AppKey);

            var ping = await session.Request<Reply<object>>(HttpMethod.Get, "/ping");
            session.SyncTime(ping.Time);
            Assert.InRange(session.Now, ping.Time - 1000, ping.Time + 10000);

            // messages are pulled for the device the app key names
            server.Data.Post(device.Body.AppKey, "{\"event\":\"gotoUrl\"}");
            var pulled = await session.Request<Reply<Newtonsoft.Json.Linq.JObject>>(HttpMethod.Get, "/message/pull");
            Assert.Single(pulled.Body["messages"]);
        }

        [Fact]
        public async Task SessionUploadsTheFeedbackFile()
        {
            var file = Path.Combine(folder, "feedback.zip");
            File.WriteAllText(file, "logs of the add-in");

            var result = await session.Feedback(file);

            Assert.NotNull(result);
            var stored = server.Data.Feedbacks[result.Id];
            Assert.Contains("logs of the add-in", Encoding.UTF8.GetString(stored));
            Assert.Contains("feedback.zip", Encoding.UTF8.GetString(stored));
        }

        [Fact]
        public async Task SessionListsContentsAndDownloadsTheirFiles()
        {
            var search = new ContentSearchModel(ContentKind.Icon, 0, 10, null, null, Enumerable.Empty<string>(), Enumerable.Empty<string>());
            var contents = await session.Request<Reply<ContentsModel>>(HttpMethod.Get, "/contents", search);
            Assert.True(contents.IsSuccessful);
            Assert.All(contents.Body.Items, item => Assert.Equal(ContentKind.Icon, item.Type));
            // the free one; a premium content's files are not handed out
            var content = contents.Body.Items.First();
            Assert.False((await session.Request<Reply<ContentDownloadModel>>(HttpMethod.Get, "/content", new { id = contents.Body.Items.Last().Id })).IsSuccessful);

            var download = await session.Request<Reply<ContentDownloadModel>>(HttpMethod.Get, "/content", new { id = content.Id });
            var address = download.Body.Files["default"];
            Assert.Contains("<svg", Encoding.UTF8.GetString(await session.Download(address)));

            var file = Path.Combine(folder, "icon.svg");
            var reports = new List<double>();
            await session.Download(address, file, (received, total, percent) => reports.Add(percent));
            Assert.Contains("<svg", File.ReadAllText(file));
            Assert.Equal(100, reports.Last(), 3);
        }

        [Fact]
        public async Task AWrongPasswordIsRefusedAndTheProfileStaysClosed()
        {
            var signIn = await session.Request<Reply<UserCodeModel>>(HttpMethod.Post, "/sign-in", new { accountName = "demo@localhost", password = "demo" });
            Assert.False(signIn.IsSuccessful);
            Assert.Equal((int) ErrorCode.LoginFail, signIn.Error.Code);

            // a session id nobody handed out opens nothing
            session.SetSession("not-a-session");
            var profile = await session.Request<Reply<Newtonsoft.Json.Linq.JObject>>(HttpMethod.Get, "/profile");
            Assert.False(profile.IsSuccessful);
            Assert.Equal((int) ErrorCode.NeedLogin, profile.Error.Code);
        }

        [Fact]
        public async Task UploadsIntoAContentSpaceNeedASession()
        {
            // the web service takes uploads into content spaces only for users who have one
            var file = Path.Combine(folder, "slide.pptx");
            File.WriteAllText(file, "slide");
            var refused = await session.Upload<Reply<UploadResultModel>>(HttpMethod.Post, "/contents/space/slide", new Dictionary<string, string> { ["file"] = file });
            Assert.False(refused.IsSuccessful);
            Assert.Equal((int) ErrorCode.NeedLogin, refused.Error.Code);
        }

        [Fact]
        public async Task UpdateCheckReadsTheLatestPackageOfTheLevel()
        {
            var reply = await session.Request<Reply<UpdateModel>>(HttpMethod.Get, "/package/latest", new UpdateLevelModel(UpdateLevel.Release));

            Assert.True(reply.IsSuccessful);
            Assert.Equal("3.5.0", reply.Body.Version);
            Assert.True(reply.Body.HasNewVersion(new Version(0, 9)));
            Assert.False(reply.Body.HasNewVersion(new Version(3, 5, 0)));
        }

        [Fact]
        public async Task PaidFunctionsStayClosed()
        {
            var paid = await session.Request<Reply<ValidationResultModel>>(HttpMethod.Get, "/function/permission", new ValidationModel("JoinImages"));
            Assert.False(paid.Body.Valid);
            Assert.NotNull(paid.Body.Prompt);

            var free = await session.Request<Reply<ValidationResultModel>>(HttpMethod.Get, "/function/permission", new ValidationModel("CopyPosition"));
            Assert.True(free.Body.Valid);
        }

        [Fact]
        public async Task OrdersArePricedButNeedASessionAndTheLicenceIsRefused()
        {
            var charge = await session.Request<Reply<OrderChargeResultModel>>(HttpMethod.Get, "/order/charge", new OrderChargeRequestModel(1, 3, null, "alipay"));
            // the service counts in cents, the client shows the amount in the currency
            Assert.Equal(59.70, charge.Body.Charge.ActualAmount, 2);

            var order = await session.Request<Reply<object>>(HttpMethod.Post, "/order", new OrderRequestModel(1, 1, null, "alipay", true));
            Assert.False(order.IsSuccessful);
            Assert.Equal((int) ErrorCode.NeedLogin, order.Error.Code);

            var licence = await session.Request<Reply<object>>(HttpMethod.Post, "/license", new { code = "ANY-CODE" });
            Assert.False(licence.IsSuccessful);
        }

        [Fact]
        public async Task CachedRepliesLastUntilTheCacheIsCleared()
        {
            var first = await session.Request<Reply<object>>(HttpMethod.Get, "/ping", null, default, TimeSpan.FromMinutes(1));
            var again = await session.Request<Reply<object>>(HttpMethod.Get, "/ping", null, default, TimeSpan.FromMinutes(1));
            Assert.Same(first, again);
            // without an expiration nothing is cached
            Assert.NotSame(first, await session.Request<Reply<object>>(HttpMethod.Get, "/ping"));

            session.ClearCache(key => key.Contains("ping"));
            Assert.NotSame(first, await session.Request<Reply<object>>(HttpMethod.Get, "/ping", null, default, TimeSpan.FromMinutes(1)));
        }

        [Fact]
        public async Task ANewSessionDropsWhatThePreviousUserHadCached()
        {
            var first = await session.Request<Reply<object>>(HttpMethod.Get, "/ping", null, default, TimeSpan.FromMinutes(1));
            session.SetSession("another-user");
            Assert.NotSame(first, await session.Request<Reply<object>>(HttpMethod.Get, "/ping", null, default, TimeSpan.FromMinutes(1)));
        }

        [Fact]
        public async Task RefusedRepliesAreNotCached()
        {
            var first = await session.Request<Reply<object>>(HttpMethod.Get, "/no/such/endpoint", null, default, TimeSpan.FromMinutes(1));
            Assert.False(first.IsSuccessful);
            Assert.NotSame(first, await session.Request<Reply<object>>(HttpMethod.Get, "/no/such/endpoint", null, default, TimeSpan.FromMinutes(1)));
        }

        [Fact]
        public async Task TheSignedInLinkCarriesTheDeviceAndLeadsToThePage()
        {
            session.SetAppKey("APP-KEY");
            var link = session.BuildAuthUrl(server.BaseAddress + "idea/groups");
            Assert.Contains("appKey=APP-KEY", link.Query);

            using (var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }))
            using (var response = await http.GetAsync(link))
            {
                Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
                Assert.Equal(server.BaseAddress + "idea/groups", response.Headers.Location.ToString());
            }
        }

        [Fact]
        public void WithoutAnAddressNoHostIsCalled()
        {
            using (var unset = new Session(null))
            {
                Assert.Throws<InvalidOperationException>(() => unset.GetFullUrl("/ping"));
                // a host the web service names takes the place of the setting, null goes back to it
                unset.SetHost(server.BaseAddress);
                Assert.Equal(server.BaseAddress + "ping", unset.GetFullUrl("/ping").ToString());
                unset.SetHost(null);
                Assert.Throws<InvalidOperationException>(() => unset.GetFullUrl("/ping"));
            }
        }

        [Fact]
        public async Task TheSignUpWizardSendsACodeAfterTheCaptchaAndChecksIt()
        {
            await StartOnTheServerAsync();
            var client = (garriTra.Client.Web.Client) Mvx.IoCProvider.Resolve<CoreClient>();
            await client.WaitLoginCompleteAsync();
            var container = garriTra.IoC.GlobalContainer.Instance;
            Assert.Same(client, DryIoc.Registrator.Resolve<IClient>(container));

            // the first page loads the captcha, the area codes and the protocols; Next waits for all answers
            // the pages of the wizard as its owner makes them
            var wizard = new Moq.Mock<garriTra.Controls.Models.IMetroDialogModel>().Object;
            var account = garriTra.IoC.ContainerHelper.New<garriTra.Client.ViewModels.Wizard.UserInitializationProtocolViewModel,
                garriTra.Controls.Models.IMetroDialogModel>(container, wizard);
            var code = garriTra.IoC.ContainerHelper.New<garriTra.Client.ViewModels.Wizard.SignUpVerificationViewModel,
                garriTra.Controls.Models.IMetroDialogModel>(container, wizard);
            await WithoutWpfImages(account.InitializeViewModelAsync);
            Assert.Equal("+86", (await garriTra.Client.Helpers.ClientHelper.GetAreaCodes(client, default)).DefaultItem.Code);
            Assert.Equal("Terms of use", (await garriTra.Client.Helpers.ClientHelper.GetSignUpProtocols(client)).UserProtocol);
            account.Username = "new@localhost";
            account.CaptchaString = "2468";
            Assert.False(account.IsNextButtonEnabled);
            account.IsProtocolsAgreed = true;
            Assert.True(account.IsNextButtonEnabled);

            // the code page hears of the code sent and counts down before it may be sent again
            code.InitializeViewModel();
            await account.GoToNext();
            // the message reaches the page on the test's synchronisation context: its description first, then its account
            await WaitUntil(() => code.AccountName != null);
            Assert.Equal("A verification code was sent to new@localhost.", code.Description);
            Assert.Equal("new@localhost", code.AccountName);
            Assert.False(code.SendCodeButtonIsEnabled);

            // the code "sent" (the stand-in's) is checked by the server, which answers the password's rule
            string rule = null;
            var rules = DryIoc.Registrator.Resolve<Prism.Events.IEventAggregator>(container)
                .GetEvent<Prism.Events.PubSubEvent<garriTra.Client.Models.PasswordRequirementDescriptionMessage>>();
            rules.Subscribe(m => rule = m.Description, Prism.Events.ThreadOption.PublisherThread, true);
            // a wrong code stops the step with the service's message, and nothing goes on to the password page
            code.Code = "000000";
            Assert.Equal("the code is not right", (await Assert.ThrowsAsync<InvalidDataException>(code.GoToNext)).Message);
            Assert.Null(rule);
            code.Code = "135790";
            await code.GoToNext();
            Assert.Equal("At least 8 characters, with letters and digits.", rule);
            code.FinalizeViewModel();

            // the account itself is not made: the stand-in refuses sign-up, and the password page's step fails
            var refused = await Assert.ThrowsAsync<InvalidDataException>(() => garriTra.Client.Helpers.ClientHelper.ValidateSignUpPasswords(client, "secret123", "secret123"));
            Assert.Contains("not offered", refused.Message);
        }

        [Fact]
        public async Task OneCaptchaServesEveryCodeRequestUntilTheNextOne()
        {
            await StartOnTheServerAsync();
            var client = (garriTra.Client.Web.Client) Mvx.IoCProvider.Resolve<CoreClient>();
            await client.WaitLoginCompleteAsync();
            await WithoutWpfImages(() => garriTra.Client.Helpers.ClientHelper.GetCaptcha(client));

            // a wrong answer sends no code; the captcha's token stays for the next try and for a resend
            await Assert.ThrowsAsync<InvalidDataException>(() => garriTra.Client.Helpers.ClientHelper.GetPasswordVerificationCode(client, "demo@localhost", "1111"));
            Assert.Equal(60, (await garriTra.Client.Helpers.ClientHelper.GetPasswordVerificationCode(client, "demo@localhost", "2468")).Interval);
            Assert.Equal(60, (await garriTra.Client.Helpers.ClientHelper.GetPasswordVerificationCode(client, "demo@localhost", "2468")).Interval);

            // the code sent is checked; the new password itself is not set here
            await Assert.ThrowsAsync<InvalidDataException>(() => garriTra.Client.Helpers.ClientHelper.ValidatePasswordCode(client, "000000"));
            Assert.Equal("At least 8 characters, with letters and digits.",
                (await garriTra.Client.Helpers.ClientHelper.ValidatePasswordCode(client, "135790")).Description);
            await Assert.ThrowsAsync<InvalidDataException>(() => garriTra.Client.Helpers.ClientHelper.ValidatePasswords(client, "secret123", "secret123"));
        }

        [Fact]
        public async Task TheDataUserSignsInWithItsPasswordAndTheTokenOutlivesTheShutDown()
        {
            var addin = await StartOnTheServerAsync();
            var client = (garriTra.Client.Web.Client) Mvx.IoCProvider.Resolve<CoreClient>();
            await client.WaitLoginCompleteAsync();
            await client.ResetSession();
            try
            {
                // a wrong password stores nothing
                var refused = await Assert.ThrowsAsync<InvalidOperationException>(() => client.LoginWithPassword("demo@localhost", "demo"));
                Assert.Equal("the account or the password is not right", refused.Message);
                // so does an empty account name: only the device's own request (neither field) is the device signing in
                foreach (var password in new[] { "", "demo1234" })
                    Assert.Equal(refused.Message, (await Assert.ThrowsAsync<InvalidOperationException>(() => client.LoginWithPassword("", password))).Message);
                Assert.Null(garriTra.Client.Helpers.UserTokenManager.Instance.Value?.SessionId);
                Assert.True(string.IsNullOrEmpty((string) AddinStart.ClientSettings["UserLastLoginSetting"]));

                // the right one stores the user's session (reading the user record after it needs WPF)
                await Assert.ThrowsAnyAsync<TypeLoadException>(() => client.LoginWithPassword("demo@localhost", "demo1234"));
                var token = garriTra.Client.Helpers.UserTokenManager.Instance.Value.SessionId;
                Assert.Equal("1001", server.Data.Sessions[token]);

                // a shut-down closes the session and keeps the user for the next start
                addin.DisconnectFromHost();
                await Task.Delay(1000);
                Assert.Equal(token, garriTra.Client.Helpers.UserTokenManager.Instance.Value?.SessionId);
                Assert.True(server.Data.Sessions.ContainsKey(token));
            }
            finally
            {
                garriTra.Client.Helpers.UserTokenManager.Instance.Reset();
            }
        }

        [Fact]
        public async Task PasswordsAreCheckedBeforeAnythingIsSent()
        {
            // no address: a password that got past the checks would fail on the missing host instead
            var client = new Moq.Mock<IClient>(Moq.MockBehavior.Strict).Object;
            var empty = await Assert.ThrowsAsync<NullReferenceException>(() => garriTra.Client.Helpers.ClientHelper.ValidateSignUpPasswords(client, "secret123", "  "));
            Assert.Equal(garriTra.Client.Properties.Resources.PasswordIsEmpty, empty.Message);
            var invalid = await Assert.ThrowsAsync<InvalidDataException>(() => garriTra.Client.Helpers.ClientHelper.ValidatePasswords(client, "secretsecret", "secretsecret"));
            Assert.Equal(garriTra.Client.Properties.Resources.PasswordInvalid, invalid.Message);
            // the rule is checked before the two are compared
            await Assert.ThrowsAsync<InvalidDataException>(() => garriTra.Client.Helpers.ClientHelper.ValidateUserPasswords(client, "short1", "other"));
            var different = await Assert.ThrowsAsync<Exception>(() => garriTra.Client.Helpers.ClientHelper.ValidateUserBindingPasswords(client, "secret123", "Secret123"));
            Assert.Equal(garriTra.Client.Properties.Resources.PasswordsAreNotSame, different.Message);
        }

        [Fact]
        public void ATokenPassesOnceAndOnlyTheLatestOfItsKind()
        {
            var client = new Moq.Mock<IClient>().Object;
            var first = TokenOf(garriTra.Client.Helpers.ClientHelper.GetSocialLink(client, "https://sso.localhost/?p=1"));
            var second = TokenOf(garriTra.Client.Helpers.ClientHelper.GetSocialLink(client, "https://sso.localhost/?p=1"));
            Assert.NotEqual(first, second);

            // a replaced token no longer passes, and a wrong one leaves the pending token in place
            Assert.False(garriTra.Client.Helpers.ClientHelper.ValidateToken(garriTra.Client.Helpers.ClientHelper.TokenKind.Login, first));
            Assert.False(garriTra.Client.Helpers.ClientHelper.ValidateToken(garriTra.Client.Helpers.ClientHelper.TokenKind.Captcha, second));
            Assert.True(garriTra.Client.Helpers.ClientHelper.ValidateToken(garriTra.Client.Helpers.ClientHelper.TokenKind.Login, second));
            Assert.False(garriTra.Client.Helpers.ClientHelper.ValidateToken(garriTra.Client.Helpers.ClientHelper.TokenKind.Login, second));
        }

        private static string TokenOf(string link)
        {
            Assert.StartsWith("https://sso.localhost/?p=1&token=", link);
            return link.Substring(link.IndexOf("&token=", StringComparison.Ordinal) + "&token=".Length);
        }

        /// <summary>
        /// The captcha's picture is a WPF image, which Mono cannot load: the request is made (and its
        /// token kept), the reply is not read, and what would follow it is not done.
        /// </summary>
        private static async Task WithoutWpfImages(Func<Task> action)
        {
            try
            {
                await action();
            }
            catch (TypeLoadException exception) when (exception.Message.Contains("PresentationCore"))
            {
            }
        }

        private static async Task WaitUntil(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++)
                await Task.Delay(50);
        }


        /// <summary>
        /// Starts the add-in in a container with no web client of its own, the client's setting
        /// OverriddenHost pointed at the stand-in web service.
        /// </summary>
        private async Task<ThisAddin> StartOnTheServerAsync()
        {
            return await AddinStart.StartOnServerAsync(server);
        }

        [Fact]
        public async Task TheStartRegistersTheClient()
        {
            var addin = await StartOnTheServerAsync();

            var client = Assert.IsType<garriTra.Client.Web.Client>(Mvx.IoCProvider.Resolve<CoreClient>());
            Assert.Same(client, Mvx.IoCProvider.Resolve<IClient>());
            Assert.Contains(addin.Plugins, plugin => plugin is garriTra.Client.Core.Plugin);
        }

        [Fact]
        public async Task ACallerOfAUrlWaitsWhileAnEarlierWaiterStillDownloadsIt()
        {
            await StartOnTheServerAsync();
            var client = (garriTra.Client.Web.Client) Mvx.IoCProvider.Resolve<CoreClient>();
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();
            // each request is counted as it arrives and answered (not found) only when released
            var arrived = new SemaphoreSlim(0);
            var release = new SemaphoreSlim(0);
            using (var host = new HttpListener())
            {
                host.Prefixes.Add($"http://127.0.0.1:{port}/");
                host.Start();
                _ = Task.Run(async () =>
                {
                    while (host.IsListening)
                    {
                        var context = await host.GetContextAsync();
                        _ = Task.Run(async () =>
                        {
                            arrived.Release();
                            await release.WaitAsync();
                            context.Response.StatusCode = 404;
                            context.Response.Close();
                        });
                    }
                });
                var url = $"http://127.0.0.1:{port}/file-{Guid.NewGuid():N}.svg";

                var first = client.DownloadBytesAsync2(url, CancellationToken.None);
                Assert.True(await arrived.WaitAsync(TimeSpan.FromSeconds(10)));
                var second = client.DownloadBytesAsync2(url, CancellationToken.None);
                release.Release();
                await first;
                // the second caller took the url's lock and asks; a third waits for it
                Assert.True(await arrived.WaitAsync(TimeSpan.FromSeconds(10)));
                var third = client.DownloadBytesAsync2(url, CancellationToken.None);
                Assert.False(await arrived.WaitAsync(TimeSpan.FromSeconds(1)));

                release.Release(2);
                await Task.WhenAll(second, third);
            }
        }

        [Fact]
        public async Task ASignedOutDeviceKeepsItsSessionAndTheSignInPageSignsTheUserIn()
        {
            // a device registered before (its hardware is read through WMI, which Mono lacks)
            garriTra.Client.Helpers.AppKeyManager.Instance.Save("APP-KEY-DEVICE");
            await StartOnTheServerAsync();
            var client = (garriTra.Client.Web.Client) Mvx.IoCProvider.Resolve<CoreClient>();
            await client.WaitLoginCompleteAsync();
            try
            {
                // the device signed in without a user: the web service gave it a session, no user's token is
                // stored (the session then goes on to the heartbeat, whose bulletins window Mono cannot load)
                Assert.Contains(server.Data.Sessions, s => s.Value == null);
                Assert.Null(await client.GetSession());

                // the sign-in page (Login shows it in the browser) names the device; a wrong password is
                // refused on the page, the right one has a code pushed to the device, which signs it in
                var appKey = garriTra.Client.Helpers.AppKeyManager.Instance.Value;
                Assert.Contains("The account or the password is not right", await PostSignInPage(appKey, "demo"));
                Assert.Contains("The account or the password is not right", await PostSignInPage(appKey, "", ""));
                Assert.False(server.Data.Messages.TryGetValue(appKey, out var pending) && !pending.IsEmpty);
                await PostSignInPage(appKey, "demo1234");
                await client.Loop();
                Assert.Equal("1001", server.Data.Sessions[await client.GetSession()]);
            }
            finally
            {
                garriTra.Client.Helpers.UserTokenManager.Instance.Reset();
                garriTra.Client.Helpers.AppKeyManager.Instance.Reset();
            }
        }

        private async Task<string> PostSignInPage(string appKey, string password, string account = "demo@localhost")
        {
            using (var http = new HttpClient())
            {
                var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["appKey"] = appKey, ["accountName"] = account, ["password"] = password });
                return await (await http.PostAsync(server.BaseAddress + "sign-in", form)).Content.ReadAsStringAsync();
            }
        }

        [Fact]
        public async Task RequestsGoThroughTheProxySavedOnTheProxyPage()
        {
            await StartOnTheServerAsync();
            var client = (garriTra.Client.Web.Client) Mvx.IoCProvider.Resolve<CoreClient>();
            await client.WaitLoginCompleteAsync();
            var manager = Mvx.IoCProvider.Resolve<garriTra.Models.Client.IProxyManager>();
            var saved = manager.GetProxySetting();
            var proxy = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            try
            {
                // what the proxy page saves; the web service named by a name (this machine's addresses bypass a proxy)
                manager.SetProxySetting(new garriTra.Client.Core.Proxy.Models.ProxySetting(garriTra.Models.Client.ProxyKind.ManualProxy)
                    { Host = "127.0.0.1", Port = ((IPEndPoint) proxy.LocalEndpoint).Port });
                client.Session.SetHost("http://service.invalid/");
                var request = client.Request<Response<object>>(HttpMethod.Get, "/ping");
                using (var connection = await proxy.AcceptTcpClientAsync())
                    Assert.StartsWith("GET http://service.invalid/ping", new StreamReader(connection.GetStream()).ReadLine());
                proxy.Stop();
                await Assert.ThrowsAsync<HttpRequestException>(() => request);
            }
            finally
            {
                proxy.Stop();
                manager.SetProxySetting(saved);
            }
        }

        [Fact]
        public async Task OfflineTheStartCompletesAndARequestIsRetriedOnce()
        {
            // a device registered before, and a host that answers no reply envelope: each request fails
            garriTra.Client.Helpers.AppKeyManager.Instance.Save("APP-KEY-OFFLINE");
            var address = server.BaseAddress;
            server.Dispose();
            var requests = 0;
            using (var host = new HttpListener())
            {
                host.Prefixes.Add(address);
                host.Start();
                _ = Task.Run(async () =>
                {
                    while (host.IsListening)
                    {
                        var context = await host.GetContextAsync();
                        if (context.Request.Url.AbsolutePath == "/ping")
                            Interlocked.Increment(ref requests);
                        context.Response.StatusCode = 503;
                        context.Response.Close();
                    }
                });

                var start = AddinStart.StartOnAddressAsync(address);
                Assert.Same(start, await Task.WhenAny(start, Task.Delay(TimeSpan.FromSeconds(30))));
                var client = (garriTra.Client.Web.Client) Mvx.IoCProvider.Resolve<CoreClient>();
                await client.WaitLoginCompleteAsync();

                // the session's first request (the ping) failed, was tried once more, and the session stayed closed
                Assert.Equal(2, requests);
                Assert.False(client.IsReady);
                garriTra.Client.Helpers.AppKeyManager.Instance.Reset();
            }
        }

        [Fact]
        public async Task TheRibbonsOnlineButtonsShowTheirLabelsAndRunTheirOwnActionsAndASignedOutUserSeesLogin()
        {
            // a device registered before (the device's hardware id is not read under Mono)
            garriTra.Client.Helpers.AppKeyManager.Instance.Save("APP-KEY-RIBBON");
            try
            {
                var addin = await StartOnTheServerAsync();
                var navigation = Mock.Get(Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>());
                Func<string, bool> visible = id => addin.GetVisible(new RibbonControl(id));
                await WaitUntil(() => new[] { "Libraries4", "About", "Feedback", "Websites1", "Course", "AI1", "Outline", "ComponentLibrary", "Login" }.All(id => visible("RibbonButton" + id)));
                // every shown button gives a picture: the online ones the web service's placeholder
                Assert.Empty(AddinStart.ShownWithoutImage(addin));

                Assert.Equal("Diagrams", addin.GetLabel(new RibbonControl("RibbonButtonLibraries2")));
                Assert.False(visible("RibbonButtonLibraries5"));
                Assert.Equal("Courses", addin.GetLabel(new RibbonControl("RibbonButtonCourse")));
                Assert.Equal("Websites", addin.GetLabel(new RibbonControl("RibbonButtonWebsites1")));
                Assert.False(visible("RibbonButtonWebsites2"));
                Assert.Equal("About", addin.GetLabel(new RibbonControl("RibbonButtonAbout")));
                foreach (var (id, page) in new[] { ("RibbonButtonAbout", "AboutViewModel"), ("RibbonButtonFeedback", "FeedbackViewModel") })
                {
                    var uri = new Uri("lornerix://" + page);
                    addin.OnAction(new RibbonControl(id));
                    await WaitUntil(() => navigation.Invocations.Any(i => uri.Equals(i.Arguments.FirstOrDefault())));
                    navigation.Verify(n => n.Navigate(uri, null, default), Times.Once);
                }

                // the web service answers and nobody is signed in: the login button, no account or offline menu
                await WaitUntil(() => visible("RibbonButtonLogin"));
                Assert.Equal("Login", addin.GetLabel(new RibbonControl("RibbonButtonLogin")));
                Assert.False(visible("RibbonMenuAccount"));
                Assert.False(visible("RibbonMenuOffline"));
            }
            finally
            {
                // the session, its portal and the device are not kept for the next start
                await ((garriTra.Client.Web.Client) Mvx.IoCProvider.Resolve<CoreClient>()).ResetSession();
                garriTra.Client.Helpers.AppKeyManager.Instance.Reset();
            }
        }

        [Fact]
        public async Task TheCourseButtonOpensTheServedCoursePageInTheAddinsBrowserWindow()
        {
            // the add-in's client answers with the course set the web service serves; the browser window is
            // WPF's, which Mono cannot make, so the page is seen where the client is asked to open it there
            var client = new Mock<CoreClient>();
            using (var http = new HttpClient())
            {
                client.Setup(c => c.Request<ButtonsReply>(HttpMethod.Get, "Course", It.IsAny<object>(), It.IsAny<CancellationToken>()))
                    .Returns(async () => garriTra.Models.Helpers.JsonHelper.Deserialize<ButtonsReply>(await http.GetStringAsync(server.BaseAddress + "Course")));
                var addin = await AddinStart.StartAsync(client.Object);
                await WaitUntil(() => addin.GetVisible(new RibbonControl("RibbonButtonCourse")));

                addin.OnAction(new RibbonControl("RibbonButtonCourse"));

                client.Verify(c => c.HandleAction(It.Is<garriTra.Models.Client.Session.Action>(a =>
                    a.Type == garriTra.Models.Client.Session.ActionKind.GotoEmbedUrl && a.Data == "https://library.invalid/?type=course")), Times.Once);
            }
        }

        [Fact]
        public async Task TheBrowserProcessReachesTheClientThroughItsCallbackService()
        {
            // a device registered before: the client's start takes its stored app key
            garriTra.Client.Helpers.AppKeyManager.Instance.Save("APP-KEY-BROWSER");
            try
            {
                await StartOnTheServerAsync();
                var client = (garriTra.Client.Web.Client) Mvx.IoCProvider.Resolve<CoreClient>();
                await client.WaitLoginCompleteAsync();
                var kickedOff = 0;
                var signedOut = 0;
                client.UserKickedOff += (sender, args) => kickedOff++;
                client.UserLoggedOut += (sender, args) => signedOut++;
                var service = new garriTra.Client.Web.ClientService(client);

                // a message the browser process pushes is handled by the client
                await service.PushMessage("{\"event\":\"kickedOff\"}");
                Assert.Equal(1, kickedOff);
                Assert.Equal(1, signedOut);

                // a page asking to pull has the client fetch what the web service holds for its device
                server.Data.Post("APP-KEY-BROWSER", "{\"event\":\"signedOut\"}");
                await service.PullMessage();
                Assert.Equal(2, signedOut);
                Assert.Equal(1, kickedOff);
            }
            finally
            {
                garriTra.Client.Helpers.AppKeyManager.Instance.Reset();
            }
        }

        [Fact]
        public async Task TheFeedbackFormSendsTheLogsWithTheMessage()
        {
            var addin = await StartOnTheServerAsync();
            var client = (garriTra.Client.Web.Client) Mvx.IoCProvider.Resolve<CoreClient>();
            Directory.CreateDirectory(garriTra.Core.ProductPaths.LogsFolder);
            Mvx.IoCProvider.RegisterSingleton(new Moq.Mock<MahApps.Metro.Controls.Dialogs.IDialogCoordinator>().Object);
            Mvx.IoCProvider.RegisterSingleton(new Moq.Mock<garriTra.Themes.Core.Controls.DialogWindows.IDialogWindowCoordinator>().Object);
            var feedback = new garriTra.Client.ViewModels.FeedbackViewModel(addin, client);
            await feedback.InitializeViewModel();

            // no account to answer to: the form cannot be sent
            feedback.Description = "the export stops";
            Assert.False(feedback.SubmitCommand.CanExecute());

            feedback.Account = "user@localhost.localdomain";
            await ((MvvmCross.Commands.MvxAsyncCommand) feedback.SubmitCommand).ExecuteAsync();

            Assert.True(feedback.IsSubmitted);
            Assert.True(feedback.IsSubmitSuccess);
            var stored = Encoding.UTF8.GetString(server.Data.Feedbacks[feedback.FeedbackResult.Id]);
            Assert.Contains("index.json", stored);
            Assert.Contains("log.zip", stored);
        }
    }
}
