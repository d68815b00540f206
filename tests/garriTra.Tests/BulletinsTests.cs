// Tests of the client's bulletins (037): the client, started by the add-in on the stand-in web
// service, fetches the bulletins (GET /bulletins) and reports what the user did with one (POST
// /bulletins/track). The bulletin manager fetches them every ten minutes and the notification
// plug-in's pop-up shows what the fetch raises as BulletinReceived; both hold WPF windows, which Mono
// cannot load: what runs here is the client's part of the job, which they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Models.Session;
using garriTra.WebService;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Plugin.Messenger;
using Newtonsoft.Json.Linq;
using Xunit;
using CoreClient = garriTra.Models.Client.Session.IClient;

namespace garriTra.Tests
{
    public class BulletinsTests : IDisposable
    {
        private readonly WebServer server = AddinStart.StartWebServer();

        public void Dispose() => server.Dispose();


        /// <summary>
        /// The client the add-in starts, its address pointed at the stand-in web service, once its
        /// session has opened as far as the service lets it.
        /// </summary>
        private async Task<garriTra.Client.Web.Client> StartClientAsync()
        {
            await AddinStart.StartOnServerAsync(server);
            var client = (garriTra.Client.Web.Client) Mvx.IoCProvider.Resolve<CoreClient>();
            await client.WaitLoginCompleteAsync();
            return client;
        }

        private JObject LastTrack() => server.Data.Tracks.Last();

        [Fact]
        public async Task TheClientFetchesABulletinAndReportsWhatTheUserDidWithIt()
        {
            var client = await StartClientAsync();

            var notification = await client.GetNotification();
            var body = Assert.Single(notification.Items);
            Assert.Equal(NotificationKind.Bulletin, body.Event);
            // the bulletin itself comes as text, which the manager reads into its data (whose
            // icons are WPF's, so it is not read here)
            Assert.Equal("Welcome to garriTra", (string) JObject.Parse(body.Data)["title"]);

            // shown: reported, and sent again on the next fetch
            Assert.True(await client.TrackNotification(body.Id, TrackActionKind.Notice));
            Assert.Equal("/bulletins/track", (string) LastTrack()["path"]);
            Assert.Equal("notice", (string) LastTrack()["data"]["action"]);
            Assert.Equal(body.Id, (int) LastTrack()["data"]["id"]);
            Assert.Single((await client.GetNotification()).Items);

            // closed: reported, and the service does not send it to this device again
            Assert.True(await client.TrackNotification(body.Id, TrackActionKind.Pause));
            Assert.Equal("pause", (string) LastTrack()["data"]["action"]);
            Assert.Empty((await client.GetNotification()).Items);
        }

        [Fact]
        public async Task AWithdrawnBulletinArrivesAsAWithdrawalOfItsId()
        {
            // the service takes back the bulletin it holds
            server.Data.Array("bulletins").Add(new JObject { ["id"] = 1, ["event"] = "withdrawal", ["data"] = null });
            var client = await StartClientAsync();

            var items = (await client.GetNotification()).Items;

            // the manager shows the one and closes or drops the other by its id
            Assert.Equal(new[] { NotificationKind.Bulletin, NotificationKind.Withdrawal }, items.Select(i => i.Event).ToArray());
            Assert.Equal(new[] { 1, 1 }, items.Select(i => i.Id).ToArray());
        }

        [Fact]
        public async Task ABulletinPopsUpOnceIsListedWithItsTagAndStaysReadOnceClosed()
        {
            var client = await StartClientAsync();
            var popped = new List<garriTra.Models.Bulletin.ItemModel>();
            client.BulletinReceived += (sender, e) => popped.Add(e.Value);

            // the client learns of it (the pop-up's one source), once
            await client.GetNotification();
            await client.GetNotification();
            var bulletin = Assert.Single(popped);
            Assert.Equal("Welcome to garriTra", bulletin.Title);

            // the notifications window: its tags with what is unread, then the first page
            Assert.Equal(1, Assert.Single((await client.GetBulletinTags()).Tags).Count);
            var page = await client.GetBulletinItems(new garriTra.Models.Bulletin.SearchRequestModel { Start = 0, Size = 10 });
            Assert.Equal(1, page.Total);
            Assert.True(Assert.Single(page.Items).Flag);

            // the pop-up closed: read, still listed, no longer shown
            Assert.True(await client.UpdateBulletinReadState(bulletin.Id, true));
            page = await client.GetBulletinItems(new garriTra.Models.Bulletin.SearchRequestModel { Start = 0, Size = 10 });
            Assert.False(Assert.Single(page.Items).Flag);
            Assert.Empty((await client.GetNotification()).Items);
        }

        [Theory]
        [InlineData(TrackActionKind.Click, "click")]
        [InlineData(TrackActionKind.Mechanism, "mechanism")]
        public async Task AClickOrTheButtonEndsTheBulletinForTheDevice(TrackActionKind kind, string sent)
        {
            var client = await StartClientAsync();

            Assert.True(await client.TrackNotification(1, kind));

            Assert.Equal(sent, (string) LastTrack()["data"]["action"]);
            Assert.Empty((await client.GetNotification()).Items);
        }
    }
}
