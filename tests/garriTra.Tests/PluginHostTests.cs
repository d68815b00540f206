using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using garriTra.Plugins.Notification.Helpers;
using Microsoft.Office.Interop.PowerPoint;
using Moq;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// The MEF plug-ins (garriTra.Plugins.*.dll beside the add-in). Their host (039's PluginHost) implements
    /// IPluginHost, whose ShowWindow returns a WPF Window: Mono cannot load such a class, so here the
    /// add-in's side of the host is checked: its ribbon callbacks reach the plug-ins a plug-in holds.
    /// </summary>
    [Collection("container")]
    public class PluginHostTests
    {
        [Fact]
        public async Task A_ribbon_callback_of_a_MEF_plug_in_goes_to_it_through_the_plug_in_that_holds_it()
        {
            var ioc = AddinStart.NewContainer(new Mock<Models.Client.Session.IClient>().Object);
            ioc.RegisterSingleton(new Mock<MvvmCross.Navigation.IMvxNavigationService>().Object);
            AddinStart.RegisterPresenterWithoutWindows(ioc);
            var addin = await AddinStart.StartAsync(new ApplicationClass());
            var notification = new Plugins.Notification.Plugin();
            // No plug-in serves the button yet: it stays visible.
            Assert.True(addin.GetVisible(new RibbonControl("RibbonButtonNotification")));

            addin.Plugins.Add(new Holder(notification));

            AddinStart.AssertRouted(addin, "RibbonButtonNotification", "RibbonGroupAbout", typeof(Plugins.Notification.Plugin), "Notifications");
            // The notification button is hidden until the host enables the plug-in.
            Assert.False(addin.GetVisible(new RibbonControl("RibbonButtonNotification")));
            addin.DisconnectFromHost();
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("ppt/slides/slide1.xml")]
        [InlineData("javascript:alert(1)")]
        public void A_bulletin_link_that_is_no_web_address_is_not_opened(string link)
        {
            Assert.False(BulletinHelper.HandleLink(link));
        }

        private sealed class Holder : IPlugin, IEnumerable<IPlugin>
        {
            private readonly IPlugin[] _plugins;

            public Holder(params IPlugin[] plugins) => _plugins = plugins;

            public Task Initialize() => Task.CompletedTask;

            public Task Terminate() => Task.CompletedTask;

            public IEnumerator<IPlugin> GetEnumerator() => ((IEnumerable<IPlugin>)_plugins).GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
