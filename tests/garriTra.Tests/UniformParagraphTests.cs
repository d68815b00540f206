/*
 * Calls the paragraph view model's text-frame step directly. The first test hands it a single text
 * box. The second hands it a group through the private per-shape step that
 * UniformTextFrameViewModel declares. The third hands it null. Each test builds its own slide from
 * a new application after the constructor has set up the plug-in container, and the theory checks
 * how a version string maps to an Office release.
 */
using garriTra.Plugins.UniformParagraph.ViewModels;
using garriTra.Plugins.UniformTextFrame.Shared;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Models.Plugin;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// UniformParagraph: the walk over the chosen slides runs behind the WPF busy dialog, so the
    /// spacing is applied here to a text frame the way the walk hands each one over.
    /// </summary>
    [Collection("container")]
    public class UniformParagraphTests
    {
        public UniformParagraphTests()
        {
            // xUnit makes a new instance for each test, so the container is set up again before
            // every one.
            AddinStart.NewPluginContainer();
        }

        [Fact]
        public void A_text_frame_gets_the_chosen_spacing_and_stops_autofitting()
        {
            var slide = AddinStart.NewSlide(new ApplicationClass());
            var box = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 200, 50);
            box.TextFrame2.TextRange.Text = "one\rtwo";
            // Auto-size is switched on first, so the test can see the apply step turn it off.
            box.TextFrame2.AutoSize = MsoAutoSize.msoAutoSizeShapeToFitText;
            var viewModel = new UniformParagraphViewModel(NullLogger.Instance)
            {
                SpaceWithin = 1.5,
                SpaceBefore = 6,
                SpaceAfter = 3
            };

            viewModel.ApplyUniformTextFrame(box.TextFrame2);

            Assert.Equal(MsoAutoSize.msoAutoSizeNone, box.TextFrame2.AutoSize);
            var format = box.TextFrame2.TextRange.ParagraphFormat;
            Assert.Equal(1.5f, format.SpaceWithin);
            Assert.Equal(6f, format.SpaceBefore);
            Assert.Equal(3f, format.SpaceAfter);
        }

        [Fact]
        public void The_text_frames_inside_a_group_get_the_spacing()
        {
            var slide = AddinStart.NewSlide(new ApplicationClass());
            var first = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 200, 50);
            var second = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 100, 200, 50);
            first.TextFrame2.TextRange.Text = "one";
            second.TextFrame2.TextRange.Text = "two";
            // The group is handed over, not the boxes. Spacing that reaches both boxes shows the
            // step goes into the group's members; the boxes are read back through the references
            // taken before grouping.
            var group = slide.Shapes.Range(new object[] { first.Name, second.Name }).Group();
            var viewModel = new UniformParagraphViewModel(NullLogger.Instance) { SpaceBefore = 6 };

            // The walk hands each shape of a slide to this step.
            typeof(UniformTextFrameViewModel).GetMethod("ApplyUniformTextFrameOnAs", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(viewModel, new object[] { group });

            Assert.Equal(6f, first.TextFrame2.TextRange.ParagraphFormat.SpaceBefore);
            Assert.Equal(6f, second.TextFrame2.TextRange.ParagraphFormat.SpaceBefore);
        }

        [Fact]
        public void A_missing_frame_is_skipped()
        {
            // The test passes as long as the call throws nothing; no assertion is needed.
            new UniformParagraphViewModel(NullLogger.Instance).ApplyUniformTextFrame(null);
        }

        [Theory]
        [InlineData("16.0", OfficeVersion.Office2016)]
        [InlineData("12.0", OfficeVersion.Office2007)]
        public void The_office_release_comes_from_the_major_version(string version, OfficeVersion expected)
        {
            // Only the major part of the version decides: 16 gives Office2016, 12 gives
            // Office2007.
            Assert.Equal(expected, new ApplicationClass(version).GetOfficeVersion());
        }
    }
}
