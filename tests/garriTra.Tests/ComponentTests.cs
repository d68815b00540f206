/*
 * Starts the add-in against a mocked client that serves two button definitions, then checks that
 * the ribbon button and the context-menu entry take their labels and visibility from what was
 * served. The mock is filled before StartAsync is called, so the start-up load finds both entries.
 */
using System.Threading.Tasks;
using garriTra.Models.Client.Session;
using Moq;
using Xunit;
using static garriTra.Tests.AddinStart;

namespace garriTra.Tests
{
    /// <summary>
    /// Component: the component library button and its context-menu entry come from the web
    /// service when the add-in starts.
    /// </summary>
    [Collection("container")]
    public class ComponentTests
    {
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so every test gets a fresh mock
        /// with nothing served.
        /// </summary>
        private readonly Mock<IClient> _client = new Mock<IClient>();

        [Fact]
        public async Task The_component_button_and_menu_entry_are_loaded_from_the_service_at_start_up()
        {
            _client.Serve("garriTra.Plugins.Component.RibbonButton", Button("Components"));
            _client.Serve("garriTra.Plugins.Component.ContextMenu", Button("Save as component"));

            var addin = await StartAsync(_client.Object);
            // The pause gives any loading still running after StartAsync returns time to finish
            // before the labels are read.
            await Task.Delay(100);

            Assert.Equal("Components", addin.GetLabel(new RibbonControl("RibbonButtonComponentLibrary")));
            Assert.True(addin.GetVisible(new RibbonControl("ContextMenuComponentLibrary")));
            Assert.Equal("Save as component", addin.GetLabel(new RibbonControl("ContextMenuComponentLibrary")));
        }
    }
}
