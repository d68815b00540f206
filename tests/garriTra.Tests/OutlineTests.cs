using System.Threading.Tasks;
using garriTra.Models.Client.Session;
using Moq;
using Xunit;
using static garriTra.Tests.AddinStart;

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

        [Fact]
        public async Task The_outline_button_is_loaded_from_the_service_at_start_up()
        {
            _client.Serve("Ribbon.Plugins.Outline", Button("Outline"));

            var addin = await StartAsync(_client.Object);
            await Task.Delay(100);

            Assert.True(addin.GetVisible(new RibbonControl("RibbonButtonOutline")));
            Assert.Equal("Outline", addin.GetLabel(new RibbonControl("RibbonButtonOutline")));
        }

        [Fact]
        public async Task Without_a_button_from_the_service_the_outline_button_stays_hidden()
        {
            var addin = await StartAsync(_client.Object);
            await Task.Delay(100);

            Assert.False(addin.GetVisible(new RibbonControl("RibbonButtonOutline")));
        }
    }
}
