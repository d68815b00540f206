/*
 * Checks the Outline plug-in in two ways: its ribbon button shows, with the served label, only
 * when the mocked client serves a button at start-up; and its `Native` class reads a presentation
 * into an outline and writes one back. The tests reach `Native`'s non-public `AsyncGetSlides` and
 * `AsyncApplySlides` by reflection and await the tasks they return.
 */
using System.Reflection;
using System.Threading.Tasks;
using garriTra.Models.Client.Session;
using Microsoft.Office.Interop.PowerPoint;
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
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own mock; only the
        /// first test serves a button on it.
        /// </summary>
        private readonly Mock<IClient> _client = new Mock<IClient>();

        [Fact]
        public async Task The_outline_button_is_loaded_from_the_service_at_start_up()
        {
            _client.Serve("Ribbon.Plugins.Outline", Button("Outline"));

            var addin = await StartAsync(_client.Object);
            // The button is read from the client after `StartAsync` returns, so this short wait
            // lets that load finish before its visibility and label are checked.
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

        [Fact]
        public async Task Applying_the_outline_as_read_leaves_the_slide_text_as_it_was()
        {
            var powerPoint = new ApplicationClass();
            // `Placeholders` counts from 1, so index 1 is the first placeholder of the Text
            // layout.
            var slide = powerPoint.Presentations.Add().Slides.Add(1, PpSlideLayout.ppLayoutText);
            slide.Shapes.Placeholders[1].TextFrame.TextRange.Text = "Plan";
            var native = new garriTra.Plugins.Outline.Native(AddinOn(powerPoint).Object);
            // The page's messages reach these through NativeHelper, which does not start here.
            var read = await (Task<object>)typeof(garriTra.Plugins.Outline.Native).GetMethod("AsyncGetSlides", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(native, null);

            // Passing back exactly the outline that was read must leave the text unchanged. `new[]
            // { read }` builds the `object[]` that `Invoke` expects, because `read` is typed
            // `object`.
            await (Task)typeof(garriTra.Plugins.Outline.Native).GetMethod("AsyncApplySlides", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(native, new[] { read });

            Assert.Equal("Plan", slide.Shapes.Placeholders[1].TextFrame.TextRange.Text);
        }

        [Fact]
        public async Task A_new_slide_of_a_kind_the_master_has_no_layout_for_gets_the_masters_first_layout()
        {
            var powerPoint = new ApplicationClass();
            var presentation = powerPoint.Presentations.Add();
            presentation.Slides.Add(1, PpSlideLayout.ppLayoutText);
            var native = new garriTra.Plugins.Outline.Native(AddinOn(powerPoint).Object);
            // The cast to `OutlineConfig` is needed here so that a slide can be added to its
            // `Slides` list.
            var read = (garriTra.Plugins.Outline.Native.OutlineConfig) await (Task<object>)typeof(garriTra.Plugins.Outline.Native).GetMethod("AsyncGetSlides", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(native, null);
            // the default master has no layout named for an Object slide
            read.Slides.Add(new garriTra.Plugins.Outline.Native.OutlineSlide(1, null, garriTra.Plugins.Outline.Native.OutlineKind.Object, "next", new System.Collections.Generic.List<garriTra.Plugins.Outline.Native.PlaceholderShape>()));

            await (Task)typeof(garriTra.Plugins.Outline.Native).GetMethod("AsyncApplySlides", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(native, new object[] { read });

            Assert.Equal(2, presentation.Slides.Count);
            // `CustomLayouts` also counts from 1, so index 1 is the master's first layout, and
            // `Slides[2]` is the slide just appended.
            Assert.Equal(presentation.SlideMaster.CustomLayouts[1].Name, presentation.Slides[2].CustomLayout.Name);
        }
    }
}
