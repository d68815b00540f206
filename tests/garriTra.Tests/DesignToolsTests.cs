using System.Linq;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using garriTra.Plugins.DesignTools;
using garriTra.Plugins.DesignTools.Models.Dock;
using garriTra.Plugins.DesignTools.Models.Position;
using garriTra.Plugins.DesignTools.Models.Resize;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// The design tools as the web bridge calls them, on the in-memory PowerPoint. The task pane
    /// runs the same models through WPF view models, which do not load here.
    /// </summary>
    public class DesignToolsTests
    {
        private readonly ApplicationClass _powerPoint = new ApplicationClass();
        private readonly Slide _slide;
        private readonly IAddin _addin;

        public DesignToolsTests()
        {
            _slide = AddinStart.NewSlide(_powerPoint);
            _addin = AddinStart.AddinOn(_powerPoint).Object;
        }

        private Shape AddSelected(float left, float top, float width, float height, bool replace = false)
        {
            var shape = _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, left, top, width, height);
            shape.Select(replace ? MsoTriState.msoTrue : MsoTriState.msoFalse);
            return shape;
        }

        [Fact]
        public async Task Dock_left_chains_the_selected_shapes_edge_to_edge()
        {
            var first = AddSelected(10, 10, 100, 50, replace: true);
            var second = AddSelected(300, 200, 40, 40);
            var third = AddSelected(500, 20, 60, 30);

            await new NativeDock(_addin).DockShapeAsync(new NativeDock.DockShapeConfig(DockShapeOrientation.Left));

            Assert.Equal(10, first.Left);
            Assert.Equal(110, second.Left);
            Assert.Equal(200, second.Top);
            Assert.Equal(150, third.Left);
        }

        [Fact]
        public async Task Dock_works_on_the_rotated_bounding_boxes()
        {
            AddSelected(0, 0, 100, 40, replace: true);
            var turned = AddSelected(300, 0, 100, 40);
            turned.Rotation = 90;

            await new NativeDock(_addin).DockShapeAsync(new NativeDock.DockShapeConfig(DockShapeOrientation.Left));

            // Turned a quarter, the 100x40 box covers 40x100; its covered left edge (Left + 30)
            // meets the first shape's right edge at 100.
            Assert.Equal(70, turned.Left, 3);
        }

        [Fact]
        public async Task Dock_top_stacks_each_shape_under_the_previous_one()
        {
            AddSelected(10, 10, 100, 50, replace: true);
            var second = AddSelected(40, 300, 40, 40);

            await new NativeDock(_addin).DockShapeAsync(new NativeDock.DockShapeConfig(DockShapeOrientation.Top));

            Assert.Equal(60, second.Top);
            Assert.Equal(40, second.Left);
        }

        [Fact]
        public async Task Position_installs_the_fixed_guides_and_moves_the_selection_to_the_line_before_it()
        {
            var presentation = _powerPoint.ActivePresentation;
            presentation.Guides.Add(PpGuideOrientation.ppHorizontalGuide, 270);
            presentation.Guides.Add(PpGuideOrientation.ppVerticalGuide, 480);
            var shape = AddSelected(100, 100, 50, 50, replace: true);

            await new NativePosition(_addin).PositionAsync(new NativePosition.PositionConfig(PositionMode.Left));

            Assert.Equal(12, presentation.Guides.Count);
            Assert.Equal(52.8f, shape.Left, 3);
            Assert.Equal(100, shape.Top);
        }

        [Fact]
        public async Task Position_leaves_guides_the_user_arranged()
        {
            var presentation = _powerPoint.ActivePresentation;
            presentation.Guides.Add(PpGuideOrientation.ppVerticalGuide, 200);
            var shape = AddSelected(300, 100, 50, 50, replace: true);

            await new NativePosition(_addin).PositionAsync(new NativePosition.PositionConfig(PositionMode.Left));

            Assert.Equal(1, presentation.Guides.Count);
            Assert.Equal(200, shape.Left);
        }

        [Fact]
        public async Task Resize_gives_every_shape_the_width_of_the_last_selected()
        {
            var first = AddSelected(0, 0, 100, 50, replace: true);
            var last = AddSelected(200, 0, 30, 60);

            await new NativeResize(_addin).ResizeAsync(new NativeResize.ResizeConfig(ResizeShapeMode.Width));

            Assert.Equal(30, first.Width);
            Assert.Equal(50, first.Height);
            Assert.Equal(30, last.Width);
        }

        [Fact]
        public async Task Resize_left_stretches_every_shape_to_the_selection_left_edge()
        {
            var first = AddSelected(20, 0, 100, 50, replace: true);
            var second = AddSelected(200, 0, 30, 60);

            await new NativeResize(_addin).ResizeAsync(new NativeResize.ResizeConfig(ResizeShapeMode.Left));

            Assert.Equal(20, second.Left);
            Assert.Equal(210, second.Width);
            Assert.Equal(20, first.Left);
            Assert.Equal(100, first.Width);
        }

        [Fact]
        public async Task Align_lefts_lines_the_selection_up_on_its_leftmost_edge()
        {
            var first = AddSelected(40, 0, 100, 50, replace: true);
            var second = AddSelected(200, 100, 30, 60);

            await new NativeAlignment(_addin).AlignAsync(new NativeAlignment.AlignmentConfig(MsoAlignCmd.msoAlignLefts, false));

            Assert.Equal(40, first.Left);
            Assert.Equal(40, second.Left);
            Assert.Equal(100, second.Top);
        }

        [Fact]
        public async Task Rotate_adds_the_angle_to_each_selected_shape()
        {
            var first = AddSelected(0, 0, 100, 50, replace: true);
            first.Rotation = 10;
            var second = AddSelected(200, 0, 30, 60);

            await new NativeRotation(_addin).RotateAsync(new NativeRotation.RotateConfig(30));

            Assert.Equal(40, first.Rotation);
            Assert.Equal(30, second.Rotation);
        }

        [Fact]
        public async Task Group_joins_the_selected_shapes_into_one()
        {
            AddSelected(0, 0, 100, 50, replace: true);
            AddSelected(200, 0, 30, 60);

            await new NativeSelection(_addin).GroupAsync();

            Assert.Equal(1, _slide.Shapes.Count);
            Assert.Equal(MsoShapeType.msoGroup, _slide.Shapes[1].Type);
        }

        [Fact]
        public async Task Margins_are_written_to_every_selected_text_shape()
        {
            var first = AddSelected(0, 0, 100, 50, replace: true);
            var second = AddSelected(200, 0, 30, 60);

            await new NativeMargin(_addin).SetMarginsAsync(new NativeMargin.ShapeMarginsConfig(1, 2, 3, 4));

            foreach (var shape in new[] { first, second })
            {
                Assert.Equal(1, shape.TextFrame2.MarginLeft);
                Assert.Equal(2, shape.TextFrame2.MarginTop);
                Assert.Equal(3, shape.TextFrame2.MarginRight);
                Assert.Equal(4, shape.TextFrame2.MarginBottom);
            }
        }

        [Fact]
        public async Task Clear_text_keeps_the_shapes_and_empties_them()
        {
            var shape = AddSelected(0, 0, 100, 50, replace: true);
            shape.TextFrame.TextRange.Text = "Hello";

            await new NativeShapeFormat(_addin).ClearTextAsync();

            Assert.Equal(1, _slide.Shapes.Count);
            Assert.Equal("", shape.TextFrame.TextRange.Text);
        }

        [Fact]
        public async Task Split_by_paragraph_gives_one_box_per_paragraph_in_place_of_the_source()
        {
            var shape = AddSelected(10, 20, 200, 80, replace: true);
            shape.TextFrame.TextRange.Text = "One\rTwo\rThree";

            await new NativeSplit(_addin).SplitShapesAsync(new NativeSplit.SplitShapesConfig(garriTra.Plugins.DesignTools.Models.Split.SplitKind.Paragraph));

            var texts = _slide.Shapes.OfType<Shape>().Select(s => s.TextFrame.TextRange.Text.TrimEnd('\r')).ToList();
            Assert.Equal(new[] { "One", "Two", "Three" }, texts);
            Assert.Equal(10, _slide.Shapes[1].Left);
        }

        [Fact]
        public async Task Combine_by_paragraph_joins_the_text_boxes_into_one_on_the_slide()
        {
            var first = AddSelected(10, 20, 100, 30, replace: true);
            first.TextFrame.TextRange.Text = "One";
            var second = AddSelected(10, 60, 100, 30);
            second.TextFrame.TextRange.Text = "Two";

            await new NativeSplit(_addin).CombineShapesAsync(new NativeSplit.SplitShapesConfig(garriTra.Plugins.DesignTools.Models.Split.SplitKind.Paragraph));

            var box = Assert.Single(_slide.Shapes.OfType<Shape>());
            Assert.Equal("One\rTwo", box.TextFrame.TextRange.Text);
            Assert.Equal(10, box.Left);
            Assert.Equal(20, box.Top);
        }

        [Fact]
        public async Task Clip_to_slide_pairs_each_selected_shape_with_a_slide_sized_rectangle()
        {
            AddSelected(900, 10, 100, 50, replace: true);
            AddSelected(-20, 100, 60, 60);
            var size = _powerPoint.ActivePresentation.PageSetup;

            await new NativeVector(_addin).IntersectShapesToSlideAsync();

            // PowerPoint's intersect command then cuts each pair; the stand-in runs no built-in
            // commands, so the pairs stay.
            var added = _slide.Shapes.OfType<Shape>().Skip(2).ToList();
            Assert.Equal(2, added.Count);
            Assert.All(added, rectangle =>
            {
                Assert.Equal(0, rectangle.Left);
                Assert.Equal(size.SlideWidth, rectangle.Width);
                Assert.Equal(size.SlideHeight, rectangle.Height);
            });
        }
    }
}
