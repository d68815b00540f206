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
    /// Outline: its ribbon button comes from the web service when the add-in starts. The outline
    /// page itself talks to the add-in through a browser host, which needs WPF.
    /// </summary>
    [Collection("container")]
    public class OutlineTests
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
        public async Task The_outline_button_is_loaded_from_the_service_at_start_up()
        {
            Serve("Ribbon.Plugins.Outline", Button("Outline"));

            var addin = await StartAsync();
            await Task.Delay(100);

            Assert.True(addin.GetVisible(new RibbonControl("RibbonButtonOutline")));
            Assert.Equal("Outline", addin.GetLabel(new RibbonControl("RibbonButtonOutline")));
        }

        [Fact]
        public async Task Without_a_button_from_the_service_the_outline_button_stays_hidden()
        {
            var addin = await StartAsync();
            await Task.Delay(100);

            Assert.False(addin.GetVisible(new RibbonControl("RibbonButtonOutline")));
        }
    }
}
