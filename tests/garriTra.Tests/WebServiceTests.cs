// Tests of the stand-in for the product's web service: it is started on 127.0.0.1 at a free port and
// called the way the client calls it (X-LORNERIX-* headers, camel-case JSON, the reply envelope read
// into the client's own Response<T>).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Flurl;
using garriTra.Client.About.Models;
using garriTra.Models.Client.Session;
using garriTra.Models.Helpers;
using garriTra.WebService;
using Newtonsoft.Json.Linq;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// Each test gets a new instance, so each starts its own server and HTTP client, and Dispose
    /// stops both.
    /// </summary>
    public class WebServiceTests : IDisposable
    {
        private readonly WebServer server;
        /// <summary>
        /// The ten-second timeout makes a hung server fail the test instead of blocking it.
        /// </summary>
        private readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public WebServiceTests()
        {
            server = AddinStart.StartWebServer();
        }

        public void Dispose()
        {
            http.Dispose();
            server.Dispose();
        }

        /// <summary>As the client's HttpApiClient sends: query for GET/DELETE, JSON body otherwise.</summary>
        private async Task<TResponse> Send<TResponse>(HttpMethod method, string uri, object data = null,
            Dictionary<string, string> headers = null)
        {
            // Url.Combine joins the base and the path with one slash between them. Paths with or
            // without a leading slash, such as "/ping" and "Ribbon.Plugins.Outline", therefore
            // both land under the base address.
            var request = new HttpRequestMessage(method, Url.Combine(server.BaseAddress, uri));
            // Every request carries the product and version headers and a fresh request id. Extra
            // headers, such as the app key, are added after them.
            request.Headers.Add("X-LORNERIX-PRODUCT", garriTra.Core.ProductInfos.Product);
            request.Headers.Add("X-LORNERIX-APIKEY", garriTra.Core.ProductInfos.VersionString);
            request.Headers.Add("X-REQUEST-ID", Guid.NewGuid().ToString());
            if (headers != null)
                foreach (var header in headers)
                    request.Headers.Add(header.Key, header.Value);
            // For GET and DELETE, the data is serialised to JSON and read back as a dictionary, so
            // the query names are the camel-case JSON names. NullValueHandling.Remove leaves out
            // entries whose value is null.
            if (method == HttpMethod.Get || method == HttpMethod.Delete)
            {
                if (data != null)
                    request.RequestUri = request.RequestUri.SetQueryParams(JsonHelper.Deserialize<Dictionary<string, object>>(JsonHelper.Serialize(data)), Flurl.NullValueHandling.Remove).ToUri();
            }
            else
                request.Content = new StringContent(JsonHelper.Serialize(data), Encoding.UTF8, "application/json");
            // The HTTP status is not checked. The envelope in the body carries the code, so
            // refused calls are read the same way as successful ones.
            var response = await http.SendAsync(request);
            return JsonHelper.Deserialize<TResponse>(await response.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task LatestPackageIsServedForTheUpdateChannel()
        {
            // This is a POST, so the channel model travels in the JSON body, not the query.
            var response = await Send<Response<UpdateModel>>(HttpMethod.Post, "/manage/client/GetLatestPackage/", new UpdateChannelModel("release"));

            Assert.Equal(0, response.Code);
            Assert.Equal("3.5.0", response.Body.Version);
            Assert.Equal("3.5.0", response.Body.Detail.Version);
        }

        [Fact]
        public async Task PingAnswersTheCurrentTime()
        {
            var before = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            var response = await Send<Response<JObject>>(HttpMethod.Get, "/ping");

            // Both the envelope's time and the body's time must fall between one second before the
            // request and ten seconds after it, which matches the client timeout.
            Assert.InRange(response.Time, before - 1000, before + 10000);
            Assert.InRange((long) response.Body["time"], before - 1000, before + 10000);
        }

        [Fact]
        public async Task AWrongPasswordIsRefusedAndWhatNeedsASignInStaysClosed()
        {
            // Registers a device to obtain an app key. Every later call in this test sends that
            // key as X-LORNERIX-APPKEY.
            var device = await Send<Response<JObject>>(HttpMethod.Post, "/device", new { hardwareId = "HW-1" });
            var appKey = (string) device.Body["appKey"];
            Assert.False(string.IsNullOrEmpty(appKey));
            var headers = new Dictionary<string, string> { ["X-LORNERIX-APPKEY"] = appKey };

            var refused = await Send<Response<JObject>>(HttpMethod.Post, "/sign-in", new { accountName = "demo@localhost", password = "demo" }, headers);
            // A refused sign-in comes back as code LoginFail with no body, not as a thrown error.
            Assert.Equal((int) ErrorCode.LoginFail, refused.Code);
            Assert.Null(refused.Body);
            // no code is pushed, none is exchanged
            var pulled = await Send<Response<JObject>>(HttpMethod.Get, "/message/pull", null, headers);
            Assert.Empty((JArray) pulled.Body["messages"]);
            Assert.NotEqual(0, (await Send<Response<JObject>>(HttpMethod.Get, "/user/token", new { code = "ANY-CODE" }, headers)).Code);

            // the profile, the licence and orders need a session; the paid feature stays closed
            Assert.Equal((int) ErrorCode.NeedLogin, (await Send<Response<JObject>>(HttpMethod.Get, "/profile", null, headers)).Code);
            // The licence and order calls are only checked to fail with some non-zero code, not a
            // particular one.
            Assert.NotEqual(0, (await Send<Response<JObject>>(HttpMethod.Post, "/license", new { code = "ANY-CODE" }, headers)).Code);
            Assert.NotEqual(0, (await Send<Response<JObject>>(HttpMethod.Post, "/order", new { productId = 1, quantity = 1, payment = "alipay" }, headers)).Code);
            var permission = await Send<Response<JObject>>(HttpMethod.Get, "/function/permission", new { id = "JoinImages" }, headers);
            // The permission call answers with a body, but valid is false for this feature without
            // a session.
            Assert.False((bool) permission.Body["valid"]);
        }

        [Fact]
        public async Task ContentsAreListedAndDownloaded()
        {
            var contents = await Send<Response<JObject>>(HttpMethod.Get, "/contents", new { type = "icon", start = 0, size = 10 });
            // The page size of 10 is above the total of 2, so both items come back on the first
            // page.
            Assert.Equal(2, (int) contents.Body["total"]);
            var id = (string) contents.Body["items"][0]["id"];

            var download = await Send<Response<JObject>>(HttpMethod.Get, "/content", new { id });
            // The download reply names a file address under the server's own base. That address is
            // fetched directly with the plain client, without headers or envelope.
            var address = (string) download.Body["files"]["default"];
            Assert.StartsWith(server.BaseAddress, address);
            Assert.Contains("<svg", await http.GetStringAsync(address));
        }

        [Fact]
        public async Task BulletinsAndRibbonButtonsAreServed()
        {
            var bulletins = await Send<Response<JObject>>(HttpMethod.Get, "/bulletins");
            Assert.Single((JArray) bulletins.Body["items"]);

            // read as served: the client's RibbonButton downloads the picture it names
            var buttons = await Send<Response<JArray>>(HttpMethod.Get, "Ribbon.Plugins.Outline");
            // This reply's body is a JSON array, not an object, so it is read as Response<JArray>,
            // and it holds exactly one button.
            Assert.Equal("Outline", (string) Assert.Single(buttons.Body)["id"]);
        }

        [Fact]
        public async Task UnknownEndpointIsRefused()
        {
            var response = await Send<Response<JObject>>(HttpMethod.Get, "/no/such/endpoint");

            // An unknown path still answers with the envelope, carrying code NotFound.
            Assert.Equal((int) ErrorCode.NotFound, response.Code);
        }
    }
}
