/*
 * Drives each design tool against an in-memory PowerPoint. Every test builds shapes on a fresh
 * slide, selects them in a set order, calls one Native tool with its config, and reads the moved,
 * resized or rebuilt shapes back. xUnit makes a new instance of the class for each test, so the
 * application, slide and add-in fields never carry shapes or guides from one test into the next.
 * The order of selection is part of the input: docking chains from the first selected shape, while
 * resizing to a size copies from the last one.
 */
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
        /// <summary>
        /// The constructor starts the add-in on this one application, and each tool is built on
        /// that add-in, so the tools act on the selection made here.
        /// </summary>
        private readonly ApplicationClass _powerPoint = new ApplicationClass();
        private readonly Slide _slide;
        private readonly IAddin _addin;

        public DesignToolsTests()
        {
            _slide = AddinStart.NewSlide(_powerPoint);
            _addin = AddinStart.AddinOn(_powerPoint).Object;
        }

        /// <summary>
        /// Adds a rectangle and selects it. With replace it starts a new selection; without it the
        /// shape joins the current one. The first call of a test passes replace: true, and later
        /// calls extend the selection in call order.
        /// </summary>
        private Shape AddSelected(float left, float top, float width, float height, bool replace = false)
        {
            var shape = _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, left, top, width, height);
            shape.Select(replace ? MsoTriState.msoTrue : MsoTriState.msoFalse);
            return shape;
        }

        [Fact]
        public async Task Dock_left_chains_the_selected_shapes_edge_to_edge()
        {
            // The selection order is first, second, third, and first stays at 10 as the anchor.
            // Its right edge 10 + 100 = 110 is where second starts, and second's right edge 110 +
            // 40 = 150 is where third starts. Vertical positions are not touched, as second.Top
            // 200 shows.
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
            // The rotation is set after the shape joins the selection and changes only the box it
            // covers, not Left or Width. The expected Left 70 is the first shape's right edge 100
            // minus the 30 by which the covered box starts right of Left.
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

            // First spans top 10 to 10 + 50 = 60, so second's top goes to 60. Its Left 40 stays,
            // because docking to the top moves shapes only along the vertical axis.
            Assert.Equal(60, second.Top);
            Assert.Equal(40, second.Left);
        }

        [Fact]
        public async Task Position_installs_the_fixed_guides_and_moves_the_selection_to_the_line_before_it()
        {
            var presentation = _powerPoint.ActivePresentation;
            // With only these two guides, at 270 and 480, the tool puts down its fixed set of
            // twelve guides. The single guide at 200 in the next test is left alone instead.
            presentation.Guides.Add(PpGuideOrientation.ppHorizontalGuide, 270);
            presentation.Guides.Add(PpGuideOrientation.ppVerticalGuide, 480);
            var shape = AddSelected(100, 100, 50, 50, replace: true);

            await new NativePosition(_addin).PositionAsync(new NativePosition.PositionConfig(PositionMode.Left));

            Assert.Equal(12, presentation.Guides.Count);
            // 52.8 is the vertical line of the fixed set that comes before the shape's left edge
            // at 100. Top 100 is kept because only the left edge is positioned. The comparison
            // uses three decimals because guide positions are floats.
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

            // A single guide at 200 counts as arranged by the user, so the count stays 1 and no
            // fixed guides are added. The shape at 300 moves back to the line at 200.
            Assert.Equal(1, presentation.Guides.Count);
            Assert.Equal(200, shape.Left);
        }

        [Fact]
        public async Task Position_left_of_a_shape_past_the_last_line_uses_the_last_gap()
        {
            _powerPoint.ActivePresentation.Guides.Add(PpGuideOrientation.ppVerticalGuide, 200);
            // Left 1000 lies beyond the only guide and past the slide's right edge, so no gap
            // holds the shape and the tool falls back to the last gap.
            var shape = AddSelected(1000, 100, 50, 50, replace: true);

            await new NativePosition(_addin).PositionAsync(new NativePosition.PositionConfig(PositionMode.Left));

            // The last gap runs from the guide to the slide's right edge.
            Assert.Equal(200, shape.Left);
        }

        [Fact]
        public async Task Resize_gives_every_shape_the_width_of_the_last_selected()
        {
            var first = AddSelected(0, 0, 100, 50, replace: true);
            var last = AddSelected(200, 0, 30, 60);

            await new NativeResize(_addin).ResizeAsync(new NativeResize.ResizeConfig(ResizeShapeMode.Width));

            // The last selected shape sets the width. Its 30 is copied to the first shape while
            // the first shape's height 50 stays, and last keeps its own 30.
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

            // The left edge of the selection is min(20, 200) = 20. Second's right edge 200 + 30 =
            // 230 stays fixed, so its width grows to 230 − 20 = 210. First already starts at 20
            // and keeps its width of 100.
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

            // The leftmost edge is 40, from first. Second moves from 200 to 40 while its Top 100
            // is kept.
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

            // The angle is added, not set: 10 + 30 = 40 for first and 0 + 30 = 30 for second.
            Assert.Equal(40, first.Rotation);
            Assert.Equal(30, second.Rotation);
        }

        [Fact]
        public async Task Show_or_hide_with_only_the_slide_selected_shows_the_hidden_shapes_again()
        {
            var shape = AddSelected(0, 0, 50, 50, replace: true);
            shape.Visible = MsoTriState.msoFalse;
            // Selecting the slide leaves no shape selected. In that case the tool makes hidden
            // shapes visible again.
            _slide.Select();

            await new NativeSelection(_addin).ShowOrHideShapesAsync();

            Assert.Equal(MsoTriState.msoTrue, shape.Visible);
        }

        [Fact]
        public async Task Group_joins_the_selected_shapes_into_one()
        {
            AddSelected(0, 0, 100, 50, replace: true);
            AddSelected(200, 0, 30, 60);

            await new NativeSelection(_addin).GroupAsync();

            // Both rectangles are gone from the top level. Shapes is 1-based, so Shapes[1] is the
            // one group left.
            Assert.Equal(1, _slide.Shapes.Count);
            Assert.Equal(MsoShapeType.msoGroup, _slide.Shapes[1].Type);
        }

        [Fact]
        public async Task Margins_are_written_to_every_selected_text_shape()
        {
            var first = AddSelected(0, 0, 100, 50, replace: true);
            var second = AddSelected(200, 0, 30, 60);

            // The config takes left, top, right and bottom in that order, as the asserts read them
            // back through TextFrame2.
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

            // The shape count stays 1, and the same shape object now holds empty text.
            Assert.Equal(1, _slide.Shapes.Count);
            Assert.Equal("", shape.TextFrame.TextRange.Text);
        }

        [Fact]
        public async Task Split_by_paragraph_gives_one_box_per_paragraph_in_place_of_the_source()
        {
            var shape = AddSelected(10, 20, 200, 80, replace: true);
            // \r is PowerPoint's paragraph break, so the source shape holds three paragraphs.
            shape.TextFrame.TextRange.Text = "One\rTwo\rThree";

            await new NativeSplit(_addin).SplitShapesAsync(new NativeSplit.SplitShapesConfig(garriTra.Plugins.DesignTools.Models.Split.SplitKind.Paragraph));

            // A trailing \r is trimmed because a box's text may keep its paragraph mark. The list
            // holds only the three new boxes, so the source shape is gone, and the first box keeps
            // the source's Left of 10.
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

            // Combining reuses SplitShapesConfig with the paragraph kind, so the texts are joined
            // with \r. The single box takes the position of the first box, 10 and 20.
            await new NativeSplit(_addin).CombineShapesAsync(new NativeSplit.SplitShapesConfig(garriTra.Plugins.DesignTools.Models.Split.SplitKind.Paragraph));

            var box = Assert.Single(_slide.Shapes.OfType<Shape>());
            Assert.Equal("One\rTwo", box.TextFrame.TextRange.Text);
            Assert.Equal(10, box.Left);
            Assert.Equal(20, box.Top);
        }

        [Fact]
        public async Task Merge_subtract_cuts_the_others_out_of_the_first_selected_shape()
        {
            var first = AddSelected(0, 0, 100, 100, replace: true);
            first.Fill.ForeColor.RGB = 0x0000FF;
            // Second covers 50 to 150 across first's 0 to 100, so subtracting leaves first's strip
            // from 0 to 50. That strip becomes one freeform 50 wide and 100 high, and it keeps
            // first's fill colour.
            AddSelected(50, 0, 100, 100);

            await new NativeVector(_addin).MergeShapesAsync(new NativeVector.MergeShapesConfig(MsoMergeCmd.msoMergeSubtract));

            var piece = Assert.Single(_slide.Shapes.OfType<Shape>());
            Assert.Equal(MsoShapeType.msoFreeform, piece.Type);
            Assert.Equal(new[] { 0f, 0f, 50f, 100f }, new[] { piece.Left, piece.Top, piece.Width, piece.Height });
            Assert.Equal(0x0000FF, piece.Fill.ForeColor.RGB);
        }

        [Fact]
        public async Task Merge_fragment_gives_one_shape_per_region()
        {
            AddSelected(0, 0, 100, 100, replace: true);
            AddSelected(50, 0, 100, 100);

            await new NativeVector(_addin).MergeShapesAsync(new NativeVector.MergeShapesConfig(MsoMergeCmd.msoMergeFragment));

            // The squares overlap from 50 to 100, so fragmenting gives three regions, 0–50, 50–100
            // and 100–150, each 50 wide. The widths are sorted because the order of the new shapes
            // is not asserted.
            var widths = _slide.Shapes.OfType<Shape>().Select(s => s.Width).OrderBy(w => w);
            Assert.Equal(new[] { 50f, 50f, 50f }, widths);
        }

        [Fact]
        public async Task Text_to_shape_puts_a_freeform_in_place_of_the_text_box()
        {
            var box = _slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 40, 30, 200, 50);
            box.TextFrame.TextRange.Text = "Hello";
            box.Select();

            await new NativeVector(_addin).ConvertTextToVectorAsync();

            // Assert.Single shows the text box is replaced, and the freeform takes its bounds of
            // 40, 30, 200 and 50.
            var shape = Assert.Single(_slide.Shapes.OfType<Shape>());
            Assert.Equal(MsoShapeType.msoFreeform, shape.Type);
            Assert.Equal(new[] { 40f, 30f, 200f, 50f }, new[] { shape.Left, shape.Top, shape.Width, shape.Height });
        }

        [Fact]
        public async Task Text_to_shape_gives_the_freeform_the_rotation_of_the_text_box()
        {
            var box = _slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 40, 30, 200, 50);
            box.TextFrame.TextRange.Text = "Hello";
            box.Rotation = 30;
            box.Select();

            await new NativeVector(_addin).ConvertTextToVectorAsync();

            // The box's rotation of 30 carries over to the freeform.
            Assert.Equal(30, Assert.Single(_slide.Shapes.OfType<Shape>()).Rotation);
        }

        [Fact]
        public async Task Convert_to_freeform_keeps_the_outline_of_the_autoshape()
        {
            var oval = _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeOval, 10, 20, 100, 60);
            oval.Select();
            // The node count is read before the conversion. The oval variable still refers to the
            // shape afterwards, so the conversion changes this shape in place, and its type, node
            // count and bounds are checked on it.
            var nodes = oval.Nodes.Count;

            await new NativeVector(_addin).ConvertToFreeFormAsync();

            Assert.Equal(MsoShapeType.msoFreeform, oval.Type);
            Assert.Equal(nodes, oval.Nodes.Count);
            Assert.Equal(new[] { 10f, 20f, 100f, 60f }, new[] { oval.Left, oval.Top, oval.Width, oval.Height });
        }

        [Fact]
        public async Task Same_height_scales_a_locked_picture_in_proportion()
        {
            var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid() + ".gif");
            // A 400 x 300 GIF header is all the stand-in reads of a picture file.
            System.IO.File.WriteAllBytes(path, new byte[] { (byte)'G', (byte)'I', (byte)'F', (byte)'8', (byte)'9', (byte)'a', 0x90, 0x01, 0x2C, 0x01, 0, 0, 0 });
            // The picture is inserted at 0,0 as an embedded copy, with link false and
            // save-with-document true. The temporary file is deleted right after, and the
            // picture's size is already set by then.
            var picture = _slide.Shapes.AddPicture(path, MsoTriState.msoFalse, MsoTriState.msoTrue, 0, 0);
            System.IO.File.Delete(path);
            picture.Select();
            // The square is selected last, so it sets the target height of 100.
            AddSelected(400, 0, 100, 100);

            await new NativeResize(_addin).ResizeAsync(new NativeResize.ResizeConfig(ResizeShapeMode.Height));

            // The height goes to 100 and the width follows by the same factor, 133.333 to three
            // decimals, instead of staying at its own value.
            Assert.Equal(100, picture.Height);
            Assert.Equal(133.333f, picture.Width, 3);
        }

        [Fact]
        public async Task Clip_to_slide_cuts_each_selected_shape_to_the_slide()
        {
            AddSelected(900, 10, 100, 50, replace: true);
            AddSelected(-20, 100, 60, 60);

            await new NativeVector(_addin).IntersectShapesToSlideAsync();

            // Each shape is cut to the part of it on the slide.
            var pieces = _slide.Shapes.OfType<Shape>().ToList();
            // Shape one spans 900 to 1000 and keeps 900 to 960, a width of 60, so the slide is 960
            // wide. Shape two spans −20 to 40 and keeps 0 to 40. Both remain, in the order they
            // were added.
            Assert.Equal(2, pieces.Count);
            Assert.Equal(new[] { 900f, 60f }, new[] { pieces[0].Left, pieces[0].Width });
            Assert.Equal(new[] { 0f, 40f }, new[] { pieces[1].Left, pieces[1].Width });
        }
    }
}
