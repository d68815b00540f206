using System.Threading.Tasks;
using garriTra.Models.Client.Session;
using Moq;
using Xunit;
using static garriTra.Tests.AddinStart;

namespace garriTra.Tests
{
    /// <summary>
    /// AI: up to four buttons come from the web service when the add-in starts; Alt+1..4 run them.
    /// </summary>
    [Collection("container")]
    public class AITests
    {
        private readonly Mock<IClient> _client = new Mock<IClient>();

        [Fact]
        public async Task The_ai_buttons_are_loaded_from_the_service_at_start_up()
        {
            _client.Serve("Ribbon.Plugins.AI.tab", Button("Write"), Button("Draw"));

            var addin = await StartAsync(_client.Object);
            await Task.Delay(100);

            Assert.True(addin.GetVisible(new RibbonControl("RibbonButtonAI1")));
            Assert.Equal("Draw", addin.GetLabel(new RibbonControl("RibbonButtonAI2")));
            Assert.False(addin.GetVisible(new RibbonControl("RibbonButtonAI3")));
        }
    }
}
