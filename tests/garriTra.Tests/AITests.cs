using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using AddinExpress.MSO;
using garriTra.Core;
using garriTra.Models.Client.Session;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Moq;
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Plugin.Messenger;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// AI: up to four buttons come from the web service when the add-in starts; Alt+1..4 run them.
    /// </summary>
    [Collection("container")]
    public class AITests
    {
        private readonly Mock<IClient> _client = new Mock<IClient>();

        private async Task<ThisAddin> StartAsync()
        {
            var ioc = AddinStart.NewContainer(_client.Object);
            var addin = await AddinStart.StartAsync(new ApplicationClass());
            return addin;
        }

        private void Serve(string uri, params RibbonButton[] buttons) =>
            _client.Setup(c => c.Request<Response<List<RibbonButton>>>(HttpMethod.Get, uri, It.IsAny<object>(), It.IsAny<CancellationToken>()))
                .ReturnsAsync(new Response<List<RibbonButton>>(200, "OK", new List<RibbonButton>(buttons)));

        private static RibbonButton Button(string label) =>
            new RibbonButton(label, null, label, null, null, null, null) { Name = new RibbonButton.LocalizedText(label) };

        [Fact]
        public async Task The_ai_buttons_are_loaded_from_the_service_at_start_up()
        {
            Serve("Ribbon.Plugins.AI.tab", Button("Write"), Button("Draw"));

            var addin = await StartAsync();
            await Task.Delay(100);

            Assert.True(addin.GetVisible(new RibbonControl("RibbonButtonAI1")));
            Assert.Equal("Draw", addin.GetLabel(new RibbonControl("RibbonButtonAI2")));
            Assert.False(addin.GetVisible(new RibbonControl("RibbonButtonAI3")));
        }
    }
}
