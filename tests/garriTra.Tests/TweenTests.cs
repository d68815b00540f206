/*
 * Drives the tween view model through real selections on a slide. Each test adds two shapes, sends
 * the start shape to the back, opens a view model and selects both shapes; after that selection
 * the editor shows and the groups are filled. GenerateCopies then makes the copies. It lets each
 * group compute its values for count + 1 steps, duplicates the start shape once per copy, hands
 * each duplicate with its step index to the private SetSlideChildShape, and stacks it just above
 * the start. The assertions read shapes back in z-order, so index 0 is the start, the last index
 * is the end and the copies lie between them.
 */
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using garriTra.Helpers.ShapesHelper;
using garriTra.Models.Plugin;
using garriTra.Plugins.Tween.Models;
using garriTra.Plugins.Tween.ViewModels;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// Tween: the window follows the selection of two shapes, and its groups make the in-between
    /// copies. The apply command itself runs behind a WPF progress dialog, so the copies are made
    /// here the way GenerateTweens makes them.
    /// </summary>
    [Collection("container")]
    public class TweenTests
    {
        /// <summary>
        /// xUnit builds a new instance for each fact, so every test gets its own application and
        /// slide.
        /// </summary>
        private readonly ApplicationClass _powerPoint = new ApplicationClass();
        private readonly Slide _slide;

        public TweenTests()
        {
            // The container is set up against this application before the slide is added to it.
            AddinStart.NewPluginContainer(_powerPoint);
            _slide = AddinStart.NewSlide(_powerPoint);
        }

        /// <summary>
        /// InitializeViewModel is awaited before returning, so tests select shapes only after
        /// initialisation has finished. The first test checks that the editor is still hidden at
        /// that point, before anything is selected.
        /// </summary>
        private async Task<TweenViewModel> OpenAsync()
        {
            var viewModel = new TweenViewModel();
            await viewModel.InitializeViewModel();
            return viewModel;
        }

        /// <summary>
        /// The groups are asked for count + 1 steps because the start and end are the two outer
        /// points. With count 3 there are 4 steps, and copy i + 1 sits at (i + 1) / 4 of the way:
        /// 25%, 50%, 75%.
        /// </summary>
        private static void GenerateCopies(TweenViewModel viewModel, Shape first, int count)
        {
            // The steps of GenerateTweens without its progress dialog.
            foreach (var group in viewModel.TweenGroups)
                group.GenerateTweenValue(count + 1);
            // The method is non-public, so reflection with NonPublic | Instance is needed; the
            // lookup is done once and reused for every copy.
            var apply = typeof(TweenViewModel).GetMethod("SetSlideChildShape", BindingFlags.NonPublic | BindingFlags.Instance);
            for (var i = 0; i < count; i++)
            {
                // Duplicate returns a range whose items are indexed from 1 in the Office object
                // model, so [1] is the single new shape.
                var copy = first.Duplicate()[1];
                // The array is kept so that args[0] can be read after the call. If the first
                // parameter is passed by reference, Invoke writes the new value back into this
                // array.
                var args = new object[] { copy, i + 1 };
                // Position first.ZOrderPosition + i + 1 puts copy 1 just above the start and each
                // later copy above the one before, keeping them in step order below the end.
                apply.Invoke(viewModel, args);
                ((Shape)args[0]).RestoreZOrderPosition(first.ZOrderPosition + i + 1);
            }
        }

        [Fact]
        public async Task Two_selected_shapes_give_interpolated_copies_stacked_between_them()
        {
            var end = _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 300, 200, 200, 100);
            var start = _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 100, 50);
            // Although the start is added last, sending it to the back gives it the lowest
            // z-order. That order, not the selection order, decides which shape is the start.
            start.ZOrder(MsoZOrderCmd.msoSendToBack);
            start.Rotation = 0;
            end.Rotation = 90;
            end.Fill.Transparency = 0.5f;
            var viewModel = await OpenAsync();
            Assert.False(viewModel.IsEditorVisible);

            // Selected end first: the order comes from the z-order, not the selection.
            _slide.Shapes.Range(new object[] { end.Name, start.Name }).Select();

            Assert.True(viewModel.IsEditorVisible);
            Assert.NotEmpty(viewModel.TweenGroups);
            // OrderBy is stable, so this matches only if the groups were already listed in
            // ascending Group order.
            Assert.Equal(viewModel.TweenGroups.OrderBy(g => g.Group).Select(g => g.Group), viewModel.TweenGroups.Select(g => g.Group));
            GenerateCopies(viewModel, start, 3);

            // Two originals plus three copies.
            Assert.Equal(5, _slide.Shapes.Count);
            var shapes = _slide.Shapes.Cast<Shape>().OrderBy(s => s.ZOrderPosition).ToList();
            Assert.Same(start, shapes[0]);
            Assert.Same(end, shapes[4]);
            // Left goes from 0 to 300 in quarters of 75, Width from 100 to 200 in steps of 25, and
            // Rotation from 0 to 90 in steps of 22.5.
            Assert.Equal(new[] { 0f, 75f, 150f, 225f, 300f }, shapes.Select(s => s.Left));
            Assert.Equal(new[] { 100f, 125f, 150f, 175f, 200f }, shapes.Select(s => s.Width));
            Assert.Equal(new[] { 0f, 22.5f, 45f, 67.5f, 90f }, shapes.Select(s => s.Rotation));
            // The middle copy is step 2 of 4, halfway from 0 to 0.5, so 0.25, compared to three
            // decimal places.
            Assert.Equal(0.25f, shapes[2].Fill.Transparency, 3);
        }

        [Fact]
        public async Task Unchecked_properties_and_other_selections_are_left_alone()
        {
            var end = _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 100, 100, 100, 100);
            var start = _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 100, 100);
            start.ZOrder(MsoZOrderCmd.msoSendToBack);
            var viewModel = await OpenAsync();

            // One selected shape keeps the editor hidden; it shows only for the pair.
            start.Select();
            Assert.False(viewModel.IsEditorVisible);
            _slide.Shapes.Range(new object[] { start.Name, end.Name }).Select();
            Assert.True(viewModel.IsEditorVisible);
            var basic = viewModel.TweenGroups.OfType<BasicTweenGroup>().Single();
            // Unchecking Top clears the group's select-all state. The copy keeps the start's Top
            // of 0, while Left still moves halfway: 0 and 100 over two steps give 50.
            basic.Children.Single(item => item.Property == PropertyType.BaseTop).IsChecked = false;
            Assert.False(basic.IsSelectAll);
            GenerateCopies(viewModel, start, 1);

            // ElementAt(1) is the single copy, between the start and the end in z-order.
            var copy = _slide.Shapes.Cast<Shape>().OrderBy(s => s.ZOrderPosition).ElementAt(1);
            Assert.Equal(50f, copy.Left);
            Assert.Equal(0f, copy.Top);
            // Node tweening starts unchecked, so the copy stays the same kind of shape.
            Assert.False(viewModel.TweenGroups.OfType<VectorTweenGroup>().Single().Children.Single().IsChecked);
            Assert.Equal(MsoShapeType.msoAutoShape, copy.Type);
        }

        [Fact]
        public async Task An_end_shape_with_fewer_handles_leaves_the_handles_out()
        {
            // The arc has two handles, the rounded rectangle one.
            var end = _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRoundedRectangle, 300, 0, 100, 100);
            var start = _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeArc, 0, 0, 100, 100);
            start.ZOrder(MsoZOrderCmd.msoSendToBack);
            var viewModel = await OpenAsync();

            _slide.Shapes.Range(new object[] { start.Name, end.Name }).Select();

            Assert.True(viewModel.IsEditorVisible);
            // The editor still shows for this pair, but the adjustments group is switched off
            // because the end shape has fewer handles than the start.
            Assert.False(viewModel.TweenGroups.OfType<AdjustmentsTweenGroup>().Single().IsEnabled);
        }

        [Fact]
        public async Task Copies_between_two_vertical_lines_stay_vertical()
        {
            // Both lines are 0 wide and 100 tall. The one copy should sit at Left 100, halfway
            // between 0 and 200, with width 0 and height 100.
            var end = _slide.Shapes.AddLine(200, 0, 200, 100);
            var start = _slide.Shapes.AddLine(0, 0, 0, 100);
            start.ZOrder(MsoZOrderCmd.msoSendToBack);
            var viewModel = await OpenAsync();
            _slide.Shapes.Range(new object[] { start.Name, end.Name }).Select();
            GenerateCopies(viewModel, start, 1);

            var copy = _slide.Shapes.Cast<Shape>().OrderBy(s => s.ZOrderPosition).ElementAt(1);
            Assert.Equal(100f, copy.Left, 3);
            Assert.Equal(0f, copy.Width, 3);
            Assert.Equal(100f, copy.Height, 3);
        }

        [Fact]
        public async Task A_line_copy_starts_at_the_point_between_the_two_starts()
        {
            // From (0, 100) up to (100, 0): drawn flipped upside down.
            var end = _slide.Shapes.AddLine(0, 100, 100, 0);
            // The start runs unflipped from (0, 0) to (100, 0). The copy's start point is the
            // midpoint of (0, 0) and (0, 100), that is (0, 50).
            var start = _slide.Shapes.AddLine(0, 0, 100, 0);
            start.ZOrder(MsoZOrderCmd.msoSendToBack);
            var viewModel = await OpenAsync();
            _slide.Shapes.Range(new object[] { start.Name, end.Name }).Select();
            GenerateCopies(viewModel, start, 1);

            var copy = _slide.Shapes.Cast<Shape>().OrderBy(s => s.ZOrderPosition).ElementAt(1);
            // The copy is flipped upside down like the end, so its start point is the bottom-left
            // corner. Left gives its x (0), and Top + Height gives its y (50).
            Assert.Equal(MsoTriState.msoTrue, copy.VerticalFlip);
            Assert.Equal(0f, copy.Left, 3);
            Assert.Equal(50f, copy.Top + copy.Height, 3);
        }

        [Fact]
        public async Task Copies_between_tints_of_one_theme_colour_get_the_tint_in_between()
        {
            var end = _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 300, 0, 100, 100);
            var start = _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 100, 100);
            start.ZOrder(MsoZOrderCmd.msoSendToBack);
            // Both fills use the same theme colour and only the end is tinted by 0.5. Halfway
            // gives a tint of 0.25, while transparency stays at the untouched 0.
            start.Fill.ForeColor.ObjectThemeColor = MsoThemeColorIndex.msoThemeColorAccent1;
            end.Fill.ForeColor.ObjectThemeColor = MsoThemeColorIndex.msoThemeColorAccent1;
            end.Fill.ForeColor.TintAndShade = 0.5f;
            var viewModel = await OpenAsync();
            _slide.Shapes.Range(new object[] { start.Name, end.Name }).Select();
            GenerateCopies(viewModel, start, 1);

            var copy = _slide.Shapes.Cast<Shape>().OrderBy(s => s.ZOrderPosition).ElementAt(1);
            Assert.Equal(0.25f, copy.Fill.ForeColor.TintAndShade, 3);
            Assert.Equal(0f, copy.Fill.Transparency, 3);
        }
    }
}
