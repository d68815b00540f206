using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Linq;
using AddinExpress.MSO;
using garriTra.Core;
using garriTra.Models.Client.Session;
using garriTra.Models.Plugin;
using garriTra.Plugins.ZoomIt.Models;
using garriTra.Plugins.ZoomIt.ViewModels;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Moq;
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// ZoomIt: the toggle starts the external ZoomIt64 program from the add-in's cache, which is
    /// not there on this machine; what runs here is the toggle's place on the ribbon and its path
    /// when no copy is cached: the guide opens and the button stays up.
    /// </summary>
    [Collection("container")]
    public class ZoomItTests
    {
        [Fact]
        public async Task The_toggle_without_a_cached_ZoomIt_opens_the_guide_and_stays_up()
        {
            Assert.False(File.Exists(ZoomItPaths.UserCachePath));
            var ioc = AddinStart.NewContainer(new Mock<IClient>().Object);
            var navigation = new Mock<IMvxNavigationService>();
            navigation.Setup(n => n.Navigate<ZoomItViewModel>(It.IsAny<IMvxBundle>(), It.IsAny<CancellationToken>())).ReturnsAsync(true);
            ioc.RegisterSingleton(navigation.Object);
            AddinStart.RegisterPresenterWithoutWindows(ioc);
            var addin = await AddinStart.StartAsync(new ApplicationClass());

            var ribbon = XDocument.Parse(addin.GetCustomUI("Microsoft.PowerPoint.Presentation"));
            var toggle = ribbon.Descendants().Single(e => (string)e.Attribute("id") == "RibbonButtonZoomIt");
            Assert.Equal("toggleButton", toggle.Name.LocalName);
            Assert.Equal("RibbonGroupTools", (string)toggle.Parent.Attribute("id"));

            var control = new Mock<IRibbonControl>();
            control.Setup(c => c.Id).Returns("RibbonButtonZoomIt");
            addin.OnToggleAction(control.Object, true);
            await Task.Delay(100);

            navigation.Verify(n => n.Navigate<ZoomItViewModel>(It.IsAny<IMvxBundle>(), It.IsAny<CancellationToken>()), Times.Once);
            Assert.False(addin.GetPressed(control.Object));
            Assert.Equal("ZoomIt", addin.GetLabel(control.Object));
        }
    }
}
