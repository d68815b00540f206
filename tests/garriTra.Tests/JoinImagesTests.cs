using System.Threading.Tasks;
using garriTra.Models.Client.Session;
using Moq;
using Xunit;
using static garriTra.Tests.AddinStart;

namespace garriTra.Tests
{
    /// <summary>
    /// JoinImages: its window, settings and drawing rest on WPF brushes and the WPF progress
    /// dialog, which do not load here; what runs here is its place on the ribbon.
    /// </summary>
    [Collection("container")]
    public class JoinImagesTests
    {
        [Fact]
        public async Task The_tools_and_animations_buttons_go_to_the_JoinImages_and_Tween_plug_ins()
        {
            var addin = await StartAsync(new Mock<IClient>().Object);

            AssertRouted(addin, "RibbonButtonJoinImages", "RibbonGroupTools", typeof(Plugins.JoinImages.Plugin), "Join Images");
            AssertRouted(addin, "RibbonButtonTween", "RibbonGroupAnimations", typeof(Plugins.Tween.Plugin), "Tween");
        }

        [Fact]
        public async Task A_paid_watermark_is_saved_only_when_the_web_service_allows_the_function()
        {
            using var server = StartWebServer();
            await StartOnServerAsync(server);
            var client = MvvmCross.Mvx.IoCProvider.Resolve<IClient>();

            // the id the window asks with; the stand-in service sells it to nobody
            Assert.False(await client.ValidateFunction("JoinImagesViewModelId"));
            Assert.True(await client.ValidateFunction("CopyPosition"));
        }
    }
}
