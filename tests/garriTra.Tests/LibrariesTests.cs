using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using garriTra.Helpers.TextHelper;
using garriTra.Models.Client.Session;
using garriTra.Models.Plugin;
using garriTra.Plugins.Libraries.Helpers;
using garriTra.Plugins.Libraries.Models;
using garriTra.Plugins.Libraries.ViewModels;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Moq;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.IoC;
using Xunit;
using LibrariesPlugin = garriTra.Plugins.Libraries.Plugin;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Tests
{
    /// <summary>
    /// The library buttons come from the web service through IClient.
    /// </summary>
    [Collection("container")]
    public class LibrariesRibbonTests
    {
        private readonly Mock<IClient> _client = new Mock<IClient>();

        private LibrariesPlugin CreatePlugin(List<RibbonButton> buttons)
        {
            MvxSingleton.ClearAllSingletons();
            var ioc = MvxIoCProvider.Initialize();
            ioc.RegisterSingleton<ILogger>(NullLogger.Instance);
            ioc.RegisterSingleton(_client.Object);
            _client.Setup(client => client.Request<Response<List<RibbonButton>>>(HttpMethod.Get, "Libraries", null, It.IsAny<CancellationToken>()))
                .ReturnsAsync(new Response<List<RibbonButton>>(0, "", buttons));
            return new LibrariesPlugin(null);
        }

        private static RibbonButton Button(string id, string label, string url) =>
            new RibbonButton(id, null, label, "", "screen tip", "super tip", null) { Name = new RibbonButton.LocalizedText(label), Token = id, Url = url };

        [Fact]
        public async Task Refresh_puts_the_served_buttons_on_the_numbered_controls_and_a_click_opens_its_url()
        {
            var plugin = CreatePlugin(new List<RibbonButton> { Button("pictures", "Pictures", "https://library.invalid/pictures"), Button("icons", "Icons", "https://library.invalid/icons") });

            await plugin.RefreshRibbonControls();

            Assert.Equal("Pictures", plugin.RibbonButtonLibraries_GetLabel(new RibbonControl("RibbonButtonLibraries1")));
            Assert.Equal("Icons", plugin.RibbonButtonLibraries_GetLabel(new RibbonControl("RibbonButtonLibraries2")));
            Assert.Equal("super tip", plugin.RibbonButtonLibraries_GetSupertip(new RibbonControl("RibbonButtonLibraries2")));
            Assert.True(plugin.RibbonButtonLibraries_GetVisible(new RibbonControl("RibbonButtonLibraries2")));
            // Buttons beyond the served list, up to 15, are hidden.
            Assert.False(plugin.RibbonButtonLibraries_GetVisible(new RibbonControl("RibbonButtonLibraries3")));
            Assert.False(plugin.RibbonButtonLibraries_GetVisible(new RibbonControl("RibbonButtonLibraries15")));

            await plugin.ExecuteRibbonControl("ICONS");
            _client.Verify(client => client.OpenUrl("https://library.invalid/icons"), Times.Once);
            plugin.RibbonButtonLibraries_OnAction(new RibbonControl("RibbonButtonLibraries1"));
            _client.Verify(client => client.OpenUrl("https://library.invalid/pictures"), Times.Once);
            // No id runs the first button.
            await plugin.ExecuteRibbonControl();
            _client.Verify(client => client.OpenUrl("https://library.invalid/pictures"), Times.Exactly(2));
        }

        [Fact]
        public async Task The_smart_diagram_editor_opens_the_smart_diagram_library_through_the_plug_in()
        {
            var plugin = CreatePlugin(new List<RibbonButton> { Button("pictures", "Pictures", "https://library.invalid/pictures"), Button("smartdiagram", "Smart diagrams", "https://library.invalid/smart") });
            var addin = new Mock<IAddin>();
            addin.Setup(a => a.Plugins).Returns(new List<IPlugin> { plugin });
            addin.Setup(a => a.Application).Returns(new ApplicationClass());
            Mvx.IoCProvider.RegisterSingleton(addin.Object);
            Mvx.IoCProvider.RegisterSingleton(new Mock<MahApps.Metro.Controls.Dialogs.IDialogCoordinator>().Object);
            Mvx.IoCProvider.RegisterSingleton(new Mock<garriTra.Themes.Core.Controls.DialogWindows.IDialogWindowCoordinator>().Object);
            await plugin.RefreshRibbonControls();
            var editor = new SmartDiagramEditorViewModel();

            await ((MvxAsyncCommand)editor.OpenSmartDiagramLibraryCommand).ExecuteAsync();

            _client.Verify(client => client.OpenUrl("https://library.invalid/smart"), Times.Once);
            _client.Verify(client => client.OpenUrl("https://library.invalid/pictures"), Times.Never);
        }

        [Fact]
        public async Task A_failed_fetch_hides_every_library_button()
        {
            var plugin = CreatePlugin(null);
            _client.Setup(client => client.Request<Response<List<RibbonButton>>>(HttpMethod.Get, "Libraries", null, It.IsAny<CancellationToken>()))
                .ThrowsAsync(new HttpRequestException("offline"));

            await plugin.RefreshRibbonControls();

            Assert.False(plugin.RibbonButtonLibraries_GetVisible(new RibbonControl("RibbonButtonLibraries1")));
            Assert.Null(plugin.RibbonButtonLibraries_GetLabel(new RibbonControl("RibbonButtonLibraries1")));
        }
    }

    /// <summary>
    /// Smart diagrams: the config kept on the group shape and the bindings that lay out its parts,
    /// on the in-memory PowerPoint.
    /// </summary>
    public class LibrariesSmartDiagramTests
    {
        private readonly Slide _slide;

        public LibrariesSmartDiagramTests()
        {
            var app = new ApplicationClass();
            var presentation = app.Presentations.Add();
            _slide = presentation.Slides.Add(1, PpSlideLayout.ppLayoutBlank);
        }

        private Shape AddShape(string name, float left, float top, float width, float height)
        {
            var shape = _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, left, top, width, height);
            shape.Name = name;
            return shape;
        }

        private Shape AddGroup()
        {
            AddShape("a", 0, 0, 10, 10);
            AddShape("b", 20, 0, 10, 10);
            return _slide.Shapes.Range(new[] { "a", "b" }).Group();
        }

        [Fact]
        public void A_position_binding_sizes_the_value_shape_by_the_value_and_aligns_it_in_the_relative_shape()
        {
            var relative = AddShape("track", 100, 50, 200, 40);
            var value = AddShape("bar", 0, 0, 10, 10);
            var binding = new PositionBinding(
                new PositionParameters("bar", "track", HorizontalAlignmentKind.Center, VerticalAlignmentKind.Stretch, false),
                new ValueProperty("Value", 0.25, 0, 1, true, 0));

            binding.Apply(new List<Shape> { relative, value });

            Assert.Equal(50, value.Width, 3);
            Assert.Equal(175, value.Left, 3);
            // Stretch keeps the full height of the relative shape.
            Assert.Equal(40, value.Height, 3);
            Assert.Equal(50, value.Top, 3);
        }

        [Fact]
        public void A_relative_position_binding_adds_fixed_and_proportional_offsets()
        {
            var relative = AddShape("anchor", 100, 100, 200, 100);
            var value = AddShape("label", 0, 0, 50, 20);
            var binding = new RelativePositionBinding(
                new RelativePositionParameters("label", "anchor", 10, -5, 0.5, 1, -0.5, 0),
                new ValueProperty("Value", 0, 0, 1, false, 0));

            binding.Apply(new List<Shape> { relative, value });

            Assert.Equal(100 + 10 + 100 - 25, value.Left, 3);
            Assert.Equal(100 - 5 + 100, value.Top, 3);
        }

        [Fact]
        public void A_missing_shape_leaves_a_relative_binding_undone()
        {
            var value = AddShape("label", 7, 8, 50, 20);
            var binding = new RelativePositionBinding(
                new RelativePositionParameters("label", "absent", 10, 10, 0, 0, 0, 0),
                new ValueProperty("Value", 0, 0, 1, false, 0));

            binding.Apply(new List<Shape> { value });

            Assert.Equal(7, value.Left, 3);
            Assert.Equal(8, value.Top, 3);
        }

        [Fact]
        public void An_adjustment_binding_maps_the_value_into_the_range_of_the_named_shapes_only()
        {
            var ring = _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRoundedRectangle, 0, 0, 50, 50);
            ring.Name = "ring";
            var other = _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRoundedRectangle, 0, 0, 50, 50);
            other.Name = "other";
            var before = other.Adjustments[1];
            var binding = new AdjustmentBinding(
                new AdjustmentParameters(new List<string> { "ring" }, 1, 0.2, 0.4),
                new ValueProperty("Value", 0.5, 0, 1, true, 0));

            binding.Apply(new List<Shape> { ring, other });

            Assert.Equal(0.3f, ring.Adjustments[1], 3);
            Assert.Equal(before, other.Adjustments[1]);
        }

        [Fact]
        public void The_percent_value_shifts_a_negative_minimum_and_clamps_at_one()
        {
            Assert.Equal(0.5, new ValueProperty("v", 50, -50, 150, true, 0).PercentValue(), 6);
            Assert.Equal(1, new ValueProperty("v", 500, 0, 100, true, 0).PercentValue(), 6);
        }
    }
}
