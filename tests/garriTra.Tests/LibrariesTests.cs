/*
 * Tests for the Libraries plug-in in three groups, run against a mocked IClient and the in-memory
 * PowerPoint. The ribbon group feeds served buttons into the plug-in and checks what each numbered
 * control shows and which page a click opens. The smart diagram group places and sizes named
 * shapes through bindings and traces the arithmetic in its expected numbers. The bridge group
 * writes template files into a per-test temp folder, inserts or uploads them through
 * LibrariesNative, and deletes the folder in Dispose. The ribbon and bridge classes share the
 * xUnit "container" collection, so their tests do not run in parallel while they replace the
 * shared MvvmCross container.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using garriTra.Helpers.TextHelper;
using garriTra.Models.Client.Session;
using garriTra.Models.Client;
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
using LibrariesNative = garriTra.Plugins.Libraries.Native;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Action = garriTra.Models.Client.Session.Action;

namespace garriTra.Tests
{
    /// <summary>
    /// The library buttons come from the web service through IClient.
    /// </summary>
    [Collection("container")]
    public class LibrariesRibbonTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own mock; setups
        /// and call counts never carry over between tests.
        /// </summary>
        private readonly Mock<IClient> _client = new Mock<IClient>();

        /// <summary>The page asked to open in the add-in's browser window.</summary>
        private void VerifyPage(string url, Times times) =>
            _client.Verify(client => client.HandleAction(It.Is<Action>(a => a.Type == ActionKind.GotoEmbedUrl && a.Data == url)), times);

        /// <summary>
        /// Order matters: the container is rebuilt and the logger and client registered before the
        /// plug-in is constructed. The Request setup answers only a GET to "Libraries" with a null
        /// body, wrapping the list in a Response with code 0 and an empty message. A null list is
        /// passed by the failing-fetch test, which then replaces this setup.
        /// </summary>
        private LibrariesPlugin CreatePlugin(List<RibbonButton> buttons)
        {
            // Clears the provider left by an earlier test in the collection, so Initialize starts
            // from an empty container.
            MvxSingleton.ClearAllSingletons();
            var ioc = MvxIoCProvider.Initialize();
            ioc.RegisterSingleton<ILogger>(NullLogger.Instance);
            ioc.RegisterSingleton(_client.Object);
            _client.Setup(client => client.Request<Response<List<RibbonButton>>>(HttpMethod.Get, "Libraries", null, It.IsAny<CancellationToken>()))
                .ReturnsAsync(new Response<List<RibbonButton>>(0, "", buttons));
            // No add-in is given; these tests reach the plug-in only through the container and its
            // ribbon callbacks.
            return new LibrariesPlugin(null);
        }

        /// <summary>
        /// The id is used both as the constructor id and as Token, which is what
        /// ExecuteRibbonControl matches. The label doubles as the localized Name, and "super tip"
        /// is the value read back through GetSupertip.
        /// </summary>
        private static RibbonButton Button(string id, string label, string url) =>
            new RibbonButton(id, null, label, "", "screen tip", "super tip", null) { Name = new RibbonButton.LocalizedText(label), Token = id, Url = url };

        [Fact]
        public async Task Refresh_puts_the_served_buttons_on_the_numbered_controls_and_a_click_opens_its_page_in_the_browser_window()
        {
            // Two served buttons land on controls 1 and 2 in list order.
            var plugin = CreatePlugin(new List<RibbonButton> { Button("pictures", "Pictures", "https://library.invalid/pictures"), Button("icons", "Icons", "https://library.invalid/icons") });

            await plugin.RefreshRibbonControls();

            // Control numbering starts at 1, so RibbonButtonLibraries1 shows the first served
            // button.
            Assert.Equal("Pictures", plugin.RibbonButtonLibraries_GetLabel(new RibbonControl("RibbonButtonLibraries1")));
            Assert.Equal("Icons", plugin.RibbonButtonLibraries_GetLabel(new RibbonControl("RibbonButtonLibraries2")));
            Assert.Equal("super tip", plugin.RibbonButtonLibraries_GetSupertip(new RibbonControl("RibbonButtonLibraries2")));
            Assert.True(plugin.RibbonButtonLibraries_GetVisible(new RibbonControl("RibbonButtonLibraries2")));
            // Buttons beyond the served list, up to 15, are hidden.
            Assert.False(plugin.RibbonButtonLibraries_GetVisible(new RibbonControl("RibbonButtonLibraries3")));
            // Control 15 is the last numbered control, and it is also hidden when only two buttons
            // are served.
            Assert.False(plugin.RibbonButtonLibraries_GetVisible(new RibbonControl("RibbonButtonLibraries15")));

            // "ICONS" still finds the button whose Token is "icons", so matching by id ignores
            // case.
            await plugin.ExecuteRibbonControl("ICONS");
            VerifyPage("https://library.invalid/icons", Times.Once());
            // A ribbon click on control 1 opens the first button's page, just as running it by id
            // does.
            plugin.RibbonButtonLibraries_OnAction(new RibbonControl("RibbonButtonLibraries1"));
            VerifyPage("https://library.invalid/pictures", Times.Once());
            // No id runs the first button.
            await plugin.ExecuteRibbonControl();
            // Two calls in total: the click on control 1 and the run without an id.
            VerifyPage("https://library.invalid/pictures", Times.Exactly(2));
            // not the system browser
            _client.Verify(client => client.OpenUrl(It.IsAny<string>()), Times.Never);
        }

        [Fact]
        public async Task The_smart_diagram_editor_opens_the_smart_diagram_library_through_the_plug_in()
        {
            // The smart diagram button is second in the list. A pick by position would open
            // pictures, which the test rules out with Never.
            var plugin = CreatePlugin(new List<RibbonButton> { Button("pictures", "Pictures", "https://library.invalid/pictures"), Button("smartdiagram", "Smart diagrams", "https://library.invalid/smart") });
            // The add-in lists only this plug-in, so the editor can reach the library buttons only
            // through it. The two dialog coordinators are empty mocks registered alongside it.
            var addin = new Mock<IAddin>();
            addin.Setup(a => a.Plugins).Returns(new List<IPlugin> { plugin });
            addin.Setup(a => a.Application).Returns(new ApplicationClass());
            Mvx.IoCProvider.RegisterSingleton(addin.Object);
            Mvx.IoCProvider.RegisterSingleton(new Mock<MahApps.Metro.Controls.Dialogs.IDialogCoordinator>().Object);
            Mvx.IoCProvider.RegisterSingleton(new Mock<garriTra.Themes.Core.Controls.DialogWindows.IDialogWindowCoordinator>().Object);
            // The buttons are loaded before the command runs, so the smartdiagram entry exists
            // when the editor asks for it.
            await plugin.RefreshRibbonControls();
            var editor = new SmartDiagramEditorViewModel();

            // Casting to MvxAsyncCommand lets the test await the command. A plain ICommand Execute
            // would not be awaited, and the verification could run before the page is requested.
            await ((MvxAsyncCommand)editor.OpenSmartDiagramLibraryCommand).ExecuteAsync();

            VerifyPage("https://library.invalid/smart", Times.Once());
            VerifyPage("https://library.invalid/pictures", Times.Never());
        }

        [Fact]
        public async Task A_failed_fetch_hides_every_library_button()
        {
            var plugin = CreatePlugin(null);
            // Moq uses the latest matching setup, so this throwing setup replaces the one
            // CreatePlugin made.
            _client.Setup(client => client.Request<Response<List<RibbonButton>>>(HttpMethod.Get, "Libraries", null, It.IsAny<CancellationToken>()))
                .ThrowsAsync(new HttpRequestException("offline"));

            // Awaited without Assert.ThrowsAsync, so the test fails if the HttpRequestException
            // escapes the refresh.
            await plugin.RefreshRibbonControls();

            Assert.False(plugin.RibbonButtonLibraries_GetVisible(new RibbonControl("RibbonButtonLibraries1")));
            // After a failed fetch the label is null, not empty text, and the button is not
            // visible.
            Assert.Null(plugin.RibbonButtonLibraries_GetLabel(new RibbonControl("RibbonButtonLibraries1")));
        }
    }

    /// <summary>
    /// Smart diagrams: the config kept on the group shape and the bindings that lay out its parts,
    /// on the in-memory PowerPoint.
    /// </summary>
    public class LibrariesSmartDiagramTests
    {
        /// <summary>
        /// Each test gets a new presentation with one blank slide, so shapes from one test never
        /// meet another.
        /// </summary>
        private readonly Slide _slide;

        public LibrariesSmartDiagramTests()
        {
            var app = new ApplicationClass();
            var presentation = app.Presentations.Add();
            _slide = presentation.Slides.Add(1, PpSlideLayout.ppLayoutBlank);
        }

        /// <summary>
        /// The name is what the bindings look shapes up by in the list they are given.
        /// </summary>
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
            // Relative shape "track" sits at (100, 50) and is 200×40.
            var relative = AddShape("track", 100, 50, 200, 40);
            var value = AddShape("bar", 0, 0, 10, 10);
            var binding = new PositionBinding(
                new PositionParameters("bar", "track", HorizontalAlignmentKind.Center, VerticalAlignmentKind.Stretch, false),
                new ValueProperty("Value", 0.25, 0, 1, true, 0));

            // The binding finds both shapes by the names in its parameters.
            binding.Apply(new List<Shape> { relative, value });

            // Value 0.25 in the range 0..1 is 25%, and 200 × 0.25 = 50 wide. Centred, its left is
            // 100 + (200 − 50) / 2 = 175.
            Assert.Equal(50, value.Width, 3);
            Assert.Equal(175, value.Left, 3);
            // Stretch keeps the full height of the relative shape.
            Assert.Equal(40, value.Height, 3);
            Assert.Equal(50, value.Top, 3);
        }

        [Fact]
        public void A_relative_position_binding_adds_fixed_and_proportional_offsets()
        {
            // The anchor sits at (100, 100) and is 200×100; the label is 50×20.
            var relative = AddShape("anchor", 100, 100, 200, 100);
            var value = AddShape("label", 0, 0, 50, 20);
            // The six numbers, read from the expected results, are a fixed x and y offset, then
            // fractions of the anchor's width and height and of the label's own width and height.
            // The value itself does not enter here.
            var binding = new RelativePositionBinding(
                new RelativePositionParameters("label", "anchor", 10, -5, 0.5, 1, -0.5, 0),
                new ValueProperty("Value", 0, 0, 1, false, 0));

            binding.Apply(new List<Shape> { relative, value });

            // Left: 100 + 10 + 0.5 × 200 + (−0.5 × 50) = 185.
            Assert.Equal(100 + 10 + 100 - 25, value.Left, 3);
            // Top: 100 − 5 + 1 × 100 + 0 × 20 = 195.
            Assert.Equal(100 - 5 + 100, value.Top, 3);
        }

        [Fact]
        public void A_missing_shape_leaves_a_relative_binding_undone()
        {
            var value = AddShape("label", 7, 8, 50, 20);
            var binding = new RelativePositionBinding(
                new RelativePositionParameters("label", "absent", 10, 10, 0, 0, 0, 0),
                new ValueProperty("Value", 0, 0, 1, false, 0));

            // Only the label is in the list, so the relative shape "absent" is not found and Apply
            // returns without moving anything or throwing.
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
            // Records the unnamed shape's first adjustment so the test can show it is left
            // unchanged. Office adjustment indexes start at 1.
            var before = other.Adjustments[1];
            // The value 0.5 of 0..1 maps into 0.2..0.4 as 0.2 + 0.5 × (0.4 − 0.2) = 0.3. Only
            // shapes in the name list are adjusted.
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
            // The minimum is subtracted first: (50 − (−50)) / (150 − (−50)) = 100 / 200 = 0.5.
            Assert.Equal(0.5, new ValueProperty("v", 50, -50, 150, true, 0).PercentValue(), 6);
            // 500 in 0..100 would be 5, and it is clamped to 1.
            Assert.Equal(1, new ValueProperty("v", 500, 0, 100, true, 0).PercentValue(), 6);
        }
    }

    /// <summary>
    /// The page bridge's jobs, called as the page's messages reach them, on the in-memory
    /// PowerPoint: content downloaded as a presentation file is put into the active presentation,
    /// and uploads are made from it.
    /// </summary>
    [Collection("container")]
    public class LibrariesBridgeTests : IDisposable
    {
        /// <summary>
        /// One PowerPoint per test. Template presentations are opened in it too, without a window,
        /// which is what the msoFalse passed to Presentations.Add means.
        /// </summary>
        private readonly ApplicationClass _powerPoint = new ApplicationClass();
        private readonly Presentation _presentation;
        private readonly Slide _slide;
        private readonly LibrariesNative _native;
        private readonly Mock<IAddin> _addin = new Mock<IAddin>();
        private readonly Mock<IClient> _client = new Mock<IClient>();
        /// <summary>
        /// Each test gets a random temp folder, created by the constructor and removed with all its
        /// files by Dispose.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public LibrariesBridgeTests()
        {
            // The add-in mock, whose Application is this test's PowerPoint, is registered in the
            // container. LibrariesNative also receives it directly, together with a download
            // manager mock that has no setups.
            var ioc = AddinStart.NewContainer(_client.Object);
            _presentation = _powerPoint.Presentations.Add();
            _slide = _presentation.Slides.Add(1, PpSlideLayout.ppLayoutBlank);
            _addin.Setup(a => a.Application).Returns(_powerPoint);
            ioc.RegisterSingleton(_addin.Object);
            _native = new LibrariesNative(_addin.Object, new Mock<IDownloadManager>().Object);
            Directory.CreateDirectory(_folder);
        }

        public void Dispose() => Directory.Delete(_folder, true);

        /// <summary>
        /// A downloaded file: a presentation of the given slide size whose first slide holds the
        /// named rectangles.
        /// </summary>
        private string Template(float width, float height, params (string Name, float Left, float Top, float Width, float Height)[] shapes)
        {
            // The slide size is set before the slide is added. The file is saved under a random
            // name and closed, so only the path remains open to the test.
            var presentation = _powerPoint.Presentations.Add(MsoTriState.msoFalse);
            presentation.PageSetup.SlideWidth = width;
            presentation.PageSetup.SlideHeight = height;
            var slide = presentation.Slides.Add(1, PpSlideLayout.ppLayoutBlank);
            foreach (var shape in shapes)
            {
                slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, shape.Left, shape.Top, shape.Width, shape.Height).Name = shape.Name;
            }
            var path = Path.Combine(_folder, Path.GetRandomFileName() + ".pptx");
            presentation.SaveAs(path);
            presentation.Close();
            return path;
        }

        /// <summary>
        /// Drops everything up to the first comma, the "data:…;base64," header, and decodes the
        /// rest. For example, "data:x;base64,AAE=" gives the bytes 0 and 1.
        /// </summary>
        private static byte[] FromDataUri(string dataUri) => Convert.FromBase64String(dataUri.Substring(dataUri.IndexOf(",", StringComparison.Ordinal) + 1));

        [Fact]
        public async Task Add_shape_pastes_the_first_shape_of_the_file_on_the_current_slide()
        {
            // Two shapes are in the file, but only "star", the first, is expected on the slide.
            var path = Template(960, 540, ("star", 100, 50, 80, 40), ("other", 300, 300, 10, 10));

            await _native.AddShapeAsync(new LibrariesNative.ShapeApplyConfig(path));

            var shape = _slide.Shapes.OfType<Shape>().Single();
            // Both slides are 960×540, so the shape keeps its place and size from the file.
            Assert.Equal(100, shape.Left);
            Assert.Equal(50, shape.Top);
            Assert.Equal(80, shape.Width);
        }

        [Fact]
        public async Task Add_shapes_moves_them_to_the_anchor_keeping_their_layout()
        {
            // The shapes' bounds start at (100, 50), so moving that corner to the anchor (20, 30)
            // shifts every shape by (−80, −20).
            var path = Template(960, 540, ("a", 100, 50, 20, 20), ("b", 150, 80, 20, 20));

            await _native.AddShapesAsync(new LibrariesNative.ShapesApplyConfig(path, new LibrariesNative.Position(20, 30)));

            var shapes = _slide.Shapes.OfType<Shape>().OrderBy(s => s.Left).ToList();
            Assert.Equal(2, shapes.Count);
            Assert.Equal(20, shapes[0].Left);
            Assert.Equal(30, shapes[0].Top);
            // b: 150 − 80 = 70 and 80 − 20 = 60, so the shapes keep their spacing.
            Assert.Equal(70, shapes[1].Left);
            Assert.Equal(60, shapes[1].Top);
        }

        [Fact]
        public async Task Replace_shapes_puts_the_file_shapes_where_the_selection_was_and_removes_it()
        {
            var selected = _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 300, 200, 50, 50);
            selected.Name = "old";
            selected.Select(MsoTriState.msoTrue);
            var path = Template(960, 540, ("a", 100, 50, 20, 20), ("b", 150, 80, 20, 20));

            // With no position given, the selection's top-left corner, (300, 200), becomes the
            // anchor.
            await _native.ReplaceShapesAsync(new LibrariesNative.ShapesApplyConfig(path, null));

            var shapes = _slide.Shapes.OfType<Shape>().OrderBy(s => s.Left).ToList();
            Assert.DoesNotContain(shapes, s => s.Name == "old");
            Assert.Equal(2, shapes.Count);
            // The shift is (+200, +150): a lands at (300, 200) and b at (350, 230). They keep
            // their 20×20 size and are not stretched to the 50×50 selection.
            Assert.Equal(300, shapes[0].Left);
            Assert.Equal(200, shapes[0].Top);
            Assert.Equal(350, shapes[1].Left);
            Assert.Equal(230, shapes[1].Top);
        }

        [Fact]
        public async Task Add_slide_scales_the_template_shapes_onto_a_larger_slide_keeping_an_edge_they_touch()
        {
            // On a 480x270 template the shape touches the left edge: twice the size on 960x540,
            // still at the left, and centred in its proportional slot vertically.
            var path = Template(480, 270, ("box", 0, 27, 96, 54));

            // false puts the template's shapes onto the current slide instead of adding a slide.
            await _native.AddSlideAsync(new LibrariesNative.SlideApplyConfig(path, false));

            var shape = _slide.Shapes.OfType<Shape>().Single();
            Assert.Equal(0, shape.Left, 3);
            // Both slides are 16:9, so the scale is 2 in each direction and the vertical slot
            // gives 27 × 2 = 54.
            Assert.Equal(54, shape.Top, 3);
            Assert.Equal(192, shape.Width, 3);
            Assert.Equal(108, shape.Height, 3);
        }

        [Fact]
        public async Task Add_slide_as_a_new_slide_inserts_the_template_slide_after_the_current_one()
        {
            var path = Template(960, 540, ("box", 10, 10, 50, 50));

            // true inserts a new slide; the current slide stays empty and the template shape
            // appears on slide 2, unscaled.
            await _native.AddSlideAsync(new LibrariesNative.SlideApplyConfig(path, true));

            Assert.Equal(2, _presentation.Slides.Count);
            Assert.Empty(_slide.Shapes.OfType<Shape>());
            Assert.Equal(10, _presentation.Slides[2].Shapes.OfType<Shape>().Single().Left);
        }

        [Fact]
        public async Task Applying_a_template_opens_it_as_a_new_untitled_presentation()
        {
            var path = Template(960, 540, ("title", 10, 10, 100, 20));
            var before = _powerPoint.Presentations.Count;

            await _native.ApplyTemplateAsync(new LibrariesNative.PresentationApplyConfig(path));

            Assert.Equal(before + 1, _powerPoint.Presentations.Count);
            // The opened presentation is taken as the last one in the collection, the one added by
            // the call.
            var opened = _powerPoint.Presentations[_powerPoint.Presentations.Count];
            Assert.Equal("title", opened.Slides[1].Shapes.OfType<Shape>().Single().Name);
            // The template file is still on disk after it is opened.
            Assert.True(File.Exists(path));
        }

        [Fact]
        public async Task A_template_with_neither_a_file_nor_an_id_is_not_applied()
        {
            var before = _powerPoint.Presentations.Count;

            // The path does not exist. The call is awaited plainly, so it must neither throw nor
            // open a presentation.
            await _native.ApplyTemplateAsync(new LibrariesNative.PresentationApplyConfig(Path.Combine(_folder, "missing.pptx")));

            Assert.Equal(before, _powerPoint.Presentations.Count);
        }

        [Fact]
        public async Task Add_picture_covers_the_slide_with_the_picture_and_selects_it()
        {
            var path = Path.Combine(_folder, "picture.png");
            // A 40×20 picture, 2:1, which does not match the slide's shape. The test still expects
            // it stretched to the full slide width and height.
            using (var bitmap = new System.Drawing.Bitmap(40, 20))
            {
                bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            }

            await _native.AddPictureAsync(new LibrariesNative.PictureApplyConfig(path));

            var picture = _slide.Shapes.OfType<Shape>().Single();
            Assert.Equal(MsoShapeType.msoPicture, picture.Type);
            Assert.Equal(_presentation.PageSetup.SlideWidth, picture.Width);
            Assert.Equal(_presentation.PageSetup.SlideHeight, picture.Height);
            Assert.Equal(1, _powerPoint.ActiveWindow.Selection.ShapeRange.Count);
        }

        /// <summary>
        /// Random names let a test write several pictures into the folder without overwriting one
        /// another.
        /// </summary>
        private string Picture()
        {
            var path = Path.Combine(_folder, Path.GetRandomFileName() + ".png");
            using (var bitmap = new System.Drawing.Bitmap(40, 20))
            {
                bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            }
            return path;
        }

        [Fact]
        public async Task Replace_picture_fills_the_selected_shape_with_the_picture()
        {
            var selected = _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 300, 200, 50, 50);
            selected.Select(MsoTriState.msoTrue);

            // The picture becomes the fill of the selected rectangle, and no new shape is added.
            await _native.ReplacePictureAsync(new LibrariesNative.PictureApplyConfig(Picture()));

            Assert.Equal(MsoFillType.msoFillPicture, selected.Fill.Type);
            Assert.Single(_slide.Shapes.OfType<Shape>());
        }

        [Fact]
        public async Task Add_media_puts_the_media_on_the_current_slide()
        {
            var path = Path.Combine(_folder, "clip.mp4");
            File.WriteAllBytes(path, new byte[] { 0, 0, 0, 24 });

            await _native.AddMediaAsync(new LibrariesNative.MediaApplyConfig(path));

            Assert.Single(_slide.Shapes.OfType<Shape>());
        }

        [Fact]
        public async Task The_current_slide_is_read_as_a_title_and_one_slot_per_bullet()
        {
            // The text slide goes in at position 1, ahead of _slide, and GotoSlide makes it the
            // current slide.
            var slide = _presentation.Slides.Add(1, PpSlideLayout.ppLayoutText);
            _powerPoint.ActiveWindow.View.GotoSlide(1);
            slide.Shapes.Placeholders[1].TextFrame.TextRange.Text = "Plan";
            // PowerPoint separates paragraphs with "\r", so the body yields two bullets, indexed 0
            // and 1. The title has index 0 of its own type.
            slide.Shapes.Placeholders[2].TextFrame.TextRange.Text = "First\rSecond";

            var generated = await _native.GetGenerateSlide();

            // Id carries the slide's SlideID, not its position.
            Assert.Equal(slide.SlideID, generated.Id);
            Assert.Equal(new[] { "Title 0 Plan", "Bullet 0 First", "Bullet 1 Second" },
                generated.Placeholders.Select(p => $"{p.Type} {p.Index} {p.Data}"));
        }

        [Fact]
        public async Task Generate_adds_a_title_slide_after_the_current_one_with_the_layout_scaled_behind()
        {
            // The 480×270 layout holds a group made of a (0, 27, 48×54) and b (48, 27, 48×54), 96
            // wide in total.
            var layout = _powerPoint.Presentations.Add(MsoTriState.msoFalse);
            layout.PageSetup.SlideWidth = 480;
            layout.PageSetup.SlideHeight = 270;
            var layoutSlide = layout.Slides.Add(1, PpSlideLayout.ppLayoutBlank);
            layoutSlide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 27, 48, 54).Name = "a";
            layoutSlide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 48, 27, 48, 54).Name = "b";
            layoutSlide.Shapes.Range(new[] { "a", "b" }).Group();
            var path = Path.Combine(_folder, "layout.pptx");
            layout.SaveAs(path);
            layout.Close();
            var placeholders = new List<LibrariesNative.GeneratePlaceholder> { new LibrariesNative.GeneratePlaceholder(LibrariesNative.GeneratePlaceholderType.Title, 0, "Agenda") };

            // The generated slide is built from the TitleOnly layout with one title placeholder,
            // and it carries the given name.
            await _native.Generate(new LibrariesNative.GenerateSlide(0, new LibrariesNative.GenerateLayout(LibrariesNative.GenerateLayoutType.TitleOnly, path), null, placeholders) { Name = "generated" });

            Assert.Equal(2, _presentation.Slides.Count);
            var slide = _presentation.Slides[2];
            Assert.Equal("generated", slide.Name);
            Assert.Equal("Agenda", slide.Shapes.Placeholders[1].TextFrame.TextRange.Text);
            var group = slide.Shapes.OfType<Shape>().Single(s => s.Type == MsoShapeType.msoGroup);
            // ZOrderPosition 1 puts the layout group behind everything else on the slide,
            // including the title.
            Assert.Equal(1, group.ZOrderPosition);
            Assert.Equal(0, group.Left, 3);
            // The layout is scaled ×2 onto 960×540, so the group's width grows from 96 to 192 and
            // its left edge stays at 0.
            Assert.Equal(192, group.Width, 3);
        }

        [Fact]
        public async Task The_page_asking_for_the_app_bar_reloads_the_library_buttons_of_the_plug_in()
        {
            // The plug-in is built with the add-in mock and is the only plug-in the add-in lists.
            // The label check shows that Appbar reloaded its buttons from "Libraries".
            var plugin = new LibrariesPlugin(_addin.Object);
            _addin.Setup(a => a.Plugins).Returns(new List<IPlugin> { plugin });
            _client.Setup(client => client.Request<Response<List<RibbonButton>>>(HttpMethod.Get, "Libraries", null, It.IsAny<CancellationToken>()))
                .ReturnsAsync(new Response<List<RibbonButton>>(0, "", new List<RibbonButton> { new RibbonButton("icons", null, "Icons", "", "", "", null) { Name = new RibbonButton.LocalizedText("Icons") } }));

            await _native.Appbar();

            Assert.Equal("Icons", plugin.RibbonButtonLibraries_GetLabel(new RibbonControl("RibbonButtonLibraries1")));
        }

        [Fact]
        public async Task A_shape_upload_s_area_on_the_slide_is_given_in_its_preview_picture_s_units()
        {
            _presentation.PageSetup.SlideWidth = 960;
            _presentation.PageSetup.SlideHeight = 540;
            var preview = Path.Combine(_folder, "preview.svg");
            // The preview's size, 1920×1080, is what scales the area; the download mock returns
            // empty bytes and the preview's path.
            File.WriteAllText(preview, "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"1920\" height=\"1080\"/>");
            var downloads = new Mock<IDownloadManager>();
            downloads.Setup(d => d.Download("https://cdn.invalid/preview.svg", null, It.IsAny<Action<IDownloadManager.DownloadProgress>>(), It.IsAny<CancellationToken>()))
                .ReturnsAsync((new byte[0], preview));
            // The area and the preview address come from the metadata held in the item's master
            // JSON text.
            var master = "{\"metadata\":{\"area\":{\"left\":30,\"top\":15,\"width\":300,\"height\":150},\"cdn\":\"https://cdn.invalid/preview.svg\"}}";
            _client.Setup(client => client.Request<Response<List<LibrariesNative.UploadedItem>>>(HttpMethod.Get, "Uploads/shape", null, It.IsAny<CancellationToken>()))
                .ReturnsAsync(new Response<List<LibrariesNative.UploadedItem>>(0, "", new List<LibrariesNative.UploadedItem> { new LibrariesNative.UploadedItem("1", "star", master) }));

            // A separate LibrariesNative is built here because only this download mock answers the
            // preview address. The request goes to the Url given in the config, "Uploads/shape",
            // and no ids are passed.
            var result = await new LibrariesNative(_addin.Object, downloads.Object).GetShapeUploadsAsync(new LibrariesNative.ShapeUploadConfig(new int[0]) { Url = "Uploads/shape" });

            // the preview is twice the slide: the 300x150 area at (30, 15) is 600x300 at (60, 30)
            var area = ((LibrariesNative.Data.Uploaded.ShapeMaster) result.Masters.Single()).Metadata.Area;
            Assert.Equal(new[] { 600d, 300d, 60d, 30d }, new[] { area.Width, area.Height, area.Left, area.Top });
        }

        [Fact]
        public async Task A_missing_file_is_reported_and_nothing_is_inserted()
        {
            // Unlike a failed ribbon fetch, a missing file is not absorbed: the
            // FileNotFoundException reaches the caller, and the slide stays empty.
            await Assert.ThrowsAsync<FileNotFoundException>(() => _native.AddShapesAsync(new LibrariesNative.ShapesApplyConfig(Path.Combine(_folder, "gone.pptx"), null)));

            Assert.Empty(_slide.Shapes.OfType<Shape>());
        }

        [Fact]
        public async Task Uploading_a_presentation_gives_one_gallery_image_per_slide_and_the_file()
        {
            var path = Template(960, 540, ("a", 10, 10, 50, 50));
            // The template is reopened editable and without a window, given a second slide and
            // saved, so the file holds two slides.
            var presentation = _powerPoint.Presentations.Open(path, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse);
            presentation.Slides.Add(2, PpSlideLayout.ppLayoutBlank);
            presentation.Save();
            presentation.Close();

            var result = await _native.UploadPresentation(new LibrariesNative.PresentationUploadConfig(new[] { path }));

            var upload = result.Uploads.Single();
            // The title is the file name without its extension.
            Assert.Equal(Path.GetFileNameWithoutExtension(path), upload.Title);
            Assert.Equal(2, upload.Gallery.Count);
            Assert.All(upload.Gallery, image => Assert.StartsWith("data:image/png;base64,", image));
            // The thumbnail is the first slide's gallery image, and the file is the saved
            // presentation sent byte for byte as a data URI.
            Assert.Equal(upload.Gallery[0], upload.Thumbnail);
            Assert.Equal(File.ReadAllBytes(path), FromDataUri(upload.File));
        }

        [Fact]
        public async Task Uploading_a_slide_gives_its_preview_and_a_presentation_of_that_slide_alone()
        {
            _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 10, 10, 50, 50).Name = "kept";
            _presentation.Slides.Add(2, PpSlideLayout.ppLayoutBlank);

            // The presentation has two slides, but only _slide's id is passed.
            var result = await _native.Slides(new LibrariesNative.SlideUploadConfig(new[] { _slide.SlideID }));

            var upload = result.Uploads.Single();
            Assert.Single(upload.Gallery);
            var file = Path.Combine(_folder, "slide.pptx");
            File.WriteAllBytes(file, FromDataUri(upload.File));
            // Opened read-only. The decoded file must hold only the chosen slide, still with its
            // "kept" shape.
            var uploaded = _powerPoint.Presentations.Open(file, MsoTriState.msoTrue, MsoTriState.msoFalse, MsoTriState.msoFalse);
            Assert.Equal(1, uploaded.Slides.Count);
            Assert.Equal("kept", uploaded.Slides[1].Shapes.OfType<Shape>().Single().Name);
            uploaded.Close();
        }

        [Fact]
        public async Task Uploading_shapes_takes_the_selected_ones_by_id()
        {
            var wanted = _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 10, 10, 50, 50);
            wanted.Name = "wanted";
            _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 100, 10, 50, 50).Name = "left alone";
            // Both shapes are on the slide; only the id passed in decides which one is uploaded.
            _slide.Select();

            var result = await _native.UploadShapes(new LibrariesNative.ShapeUploadConfig(new[] { wanted.Id }));

            var upload = result.Uploads.Single();
            Assert.Single(upload.Gallery);
            var file = Path.Combine(_folder, "shape.pptx");
            File.WriteAllBytes(file, FromDataUri(upload.File));
            var uploaded = _powerPoint.Presentations.Open(file, MsoTriState.msoTrue, MsoTriState.msoFalse, MsoTriState.msoFalse);
            var shape = uploaded.Slides[1].Shapes.OfType<Shape>().Single();
            // In the uploaded file the shape's name equals the upload's title.
            Assert.Equal(upload.Title, shape.Name);
            // Put back where it was after the preview.
            Assert.Equal(10, shape.Left, 3);
            Assert.Equal(50, shape.Width, 3);
            uploaded.Close();
        }
    }
}
