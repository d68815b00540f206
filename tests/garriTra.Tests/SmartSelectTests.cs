/*
 * Drives SmartSelectViewModel against an in-memory PowerPoint whose active window selection the
 * tests set and read back. Each test builds shapes with Add, opens the view model with only the
 * chosen traits checked, selects a reference shape, runs a command and compares the sorted names
 * of what is selected. IsEditorVisible follows the window's selection while the view model is open
 * and stops after FinalizeViewModel. The last test skips the view model and uses the line-weight
 * trait directly: InitializeShape takes the reference, IsNeedToSelect judges a candidate.
 */
using System.Linq;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using garriTra.Plugins.SmartSelect.Models;
using garriTra.Plugins.SmartSelect.ViewModels;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// SmartSelect: from the last selected shape, the shapes beside it that share the checked
    /// traits are selected; inverse and deselect act on the same shapes.
    /// </summary>
    [Collection("container")]
    public class SmartSelectTests
    {
        /// <summary>
        /// The same application is given to the plugin container and used for the slide, so
        /// Selected reads the window the tests select in.
        /// </summary>
        private readonly ApplicationClass _powerPoint = new ApplicationClass();
        private readonly Slide _slide;

        public SmartSelectTests()
        {
            AddinStart.NewPluginContainer(_powerPoint);
            _slide = AddinStart.NewSlide(_powerPoint);
        }

        private Shape Add(MsoAutoShapeType type, int red, int green, int blue)
        {
            // Every shape sits at the same place with the same size, so position and size never
            // tell them apart.
            var shape = _slide.Shapes.AddShape(type, 0, 0, 50, 50);
            shape.Fill.Solid();
            // Red fills the low byte, green the next and blue the third: (255, 0, 0) gives 255 and
            // (0, 0, 255) gives 16711680.
            shape.Fill.ForeColor.RGB = red | green << 8 | blue << 16;
            return shape;
        }

        private async Task<SmartSelectViewModel> OpenAsync(params SmartShapeStyle[] checkedStyles)
        {
            var viewModel = new SmartSelectViewModel();
            // SmartShapes is only read once InitializeViewModel has completed.
            await viewModel.InitializeViewModel();
            foreach (var smartShape in viewModel.SmartShapes)
                smartShape.IsChecked = checkedStyles.Contains(smartShape.SmartShapeStyle);
            return viewModel;
        }

        private string[] Selected() =>
            _powerPoint.ActiveWindow.Selection.ShapeRange.Cast<Shape>().Select(shape => shape.Name).OrderBy(name => name).ToArray();

        [Fact]
        public async Task Shapes_of_the_same_type_and_fill_colour_are_selected()
        {
            var red1 = Add(MsoAutoShapeType.msoShapeRectangle, 255, 0, 0);
            var red2 = Add(MsoAutoShapeType.msoShapeRectangle, 255, 0, 0);
            Add(MsoAutoShapeType.msoShapeOval, 255, 0, 0);
            Add(MsoAutoShapeType.msoShapeRectangle, 0, 0, 255);
            // Differs from red1 by 5 in red and green; it is picked under the default tolerance
            // but not at 0, while the oval fails on type and the blue one on colour.
            var nearRed = Add(MsoAutoShapeType.msoShapeRectangle, 250, 5, 0);
            var viewModel = await OpenAsync(SmartShapeStyle.AutoShapeType, SmartShapeStyle.FillForeColor);
            // Nothing is selected yet, so the editor stays hidden.
            Assert.False(viewModel.IsEditorVisible);

            red1.Select();
            Assert.True(viewModel.IsEditorVisible);
            viewModel.SelectCommand.Execute();
            Assert.Equal(new[] { red1.Name, red2.Name, nearRed.Name }.OrderBy(n => n), Selected());

            // With no tolerance only the same colour counts.
            viewModel.SmartShapes.Single(s => s.SmartShapeStyle == SmartShapeStyle.FillForeColor).ToleranceValue = 0;
            // Selecting red1 again makes it the only, and so the last, selected shape before the
            // next match.
            red1.Select();
            viewModel.SelectCommand.Execute();
            Assert.Equal(new[] { red1.Name, red2.Name }.OrderBy(n => n), Selected());
        }

        [Fact]
        public async Task Unchecked_traits_are_not_compared()
        {
            var red = Add(MsoAutoShapeType.msoShapeRectangle, 255, 0, 0);
            var oval = Add(MsoAutoShapeType.msoShapeOval, 255, 0, 0);
            var blue = Add(MsoAutoShapeType.msoShapeRectangle, 0, 0, 255);
            // Only the fill type is compared; all three have solid fills, so their differing shape
            // types and colours do not matter.
            var viewModel = await OpenAsync(SmartShapeStyle.FillType);

            red.Select();
            viewModel.SelectCommand.Execute();

            Assert.Equal(new[] { red.Name, oval.Name, blue.Name }.OrderBy(n => n), Selected());
        }

        [Fact]
        public async Task Inverse_selects_the_other_shapes_and_deselect_clears()
        {
            var first = Add(MsoAutoShapeType.msoShapeRectangle, 255, 0, 0);
            var second = Add(MsoAutoShapeType.msoShapeRectangle, 255, 0, 0);
            var third = Add(MsoAutoShapeType.msoShapeOval, 0, 255, 0);
            // No traits are checked; inverse and deselect do not depend on them.
            var viewModel = await OpenAsync();

            _slide.Shapes.Range(new object[] { first.Name, second.Name }).Select();
            // The inverse holds the only other shape on the slide.
            viewModel.SelectInverseCommand.Execute();
            Assert.Equal(new[] { third.Name }, Selected());

            viewModel.DeselectCommand.Execute();
            // After deselecting, the window has no selection and the editor hides again.
            Assert.Equal(PpSelectionType.ppSelectionNone, _powerPoint.ActiveWindow.Selection.Type);
            Assert.False(viewModel.IsEditorVisible);
        }

        [Fact]
        public async Task A_group_as_last_shape_can_not_be_matched()
        {
            var first = Add(MsoAutoShapeType.msoShapeRectangle, 255, 0, 0);
            var second = Add(MsoAutoShapeType.msoShapeRectangle, 255, 0, 0);
            var viewModel = await OpenAsync(SmartShapeStyle.AutoShapeType);

            // The group of the two rectangles is now the last selected shape.
            _slide.Shapes.Range(new object[] { first.Name, second.Name }).Group().Select();

            Assert.True(viewModel.IsEditorVisible);
            // Matching from a group is not offered, while the inverse still is.
            Assert.False(viewModel.SelectCommand.CanExecute());
            Assert.True(viewModel.SelectInverseCommand.CanExecute());
        }

        [Fact]
        public async Task Selection_is_no_longer_followed_after_the_window_closes()
        {
            var shape = Add(MsoAutoShapeType.msoShapeRectangle, 255, 0, 0);
            var viewModel = await OpenAsync();
            // Finalized before anything is selected, so the selection change below must not reach
            // the view model.
            await viewModel.FinalizeViewModel();

            shape.Select();

            Assert.False(viewModel.IsEditorVisible);
        }

        [Fact]
        public void Line_weight_matches_within_the_tolerance_and_hidden_lines_match_only_each_other()
        {
            var reference = Add(MsoAutoShapeType.msoShapeRectangle, 0, 0, 0);
            reference.Line.Weight = 2;
            var close = Add(MsoAutoShapeType.msoShapeRectangle, 0, 0, 0);
            close.Line.Weight = 2.5f;
            var far = Add(MsoAutoShapeType.msoShapeRectangle, 0, 0, 0);
            far.Line.Weight = 4;
            var hidden = Add(MsoAutoShapeType.msoShapeRectangle, 0, 0, 0);
            hidden.Line.Visible = MsoTriState.msoFalse;
            // Tolerance 1 around a weight of 2: 2.5 differs by 0.5 and matches, 4 differs by 2 and
            // does not.
            var weight = new SmartShapeWithLineWeight { IsChecked = true, ToleranceValue = 1 };

            weight.InitializeShape(reference);

            Assert.True(weight.IsNeedToSelect(close));
            Assert.False(weight.IsNeedToSelect(far));
            // A shape with a hidden line does not match a reference whose line shows, whatever its
            // weight.
            Assert.False(weight.IsNeedToSelect(hidden));
            weight.InitializeShape(hidden);
            // With the hidden-line shape as reference, a shape with a hidden line matches.
            Assert.True(weight.IsNeedToSelect(hidden));
            weight.IsChecked = false;
            // Once unchecked the trait matches any shape, even the far one against a hidden-line
            // reference.
            Assert.True(weight.IsNeedToSelect(far));
        }
    }
}
