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
    /// Component: the component library button and its context-menu entry come from the web
    /// service when the add-in starts.
    /// </summary>
    [Collection("container")]
    public class ComponentTests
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
        public async Task The_component_button_and_menu_entry_are_loaded_from_the_service_at_start_up()
        {
            Serve("garriTra.Plugins.Component.RibbonButton", Button("Components"));
            Serve("garriTra.Plugins.Component.ContextMenu", Button("Save as component"));

            var addin = await StartAsync();
            await Task.Delay(100);

            Assert.Equal("Components", addin.GetLabel(new RibbonControl("RibbonButtonComponentLibrary")));
            Assert.True(addin.GetVisible(new RibbonControl("ContextMenuComponentLibrary")));
            Assert.Equal("Save as component", addin.GetLabel(new RibbonControl("ContextMenuComponentLibrary")));
        }
    }
}
