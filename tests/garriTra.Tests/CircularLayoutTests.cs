using System.Linq;
using System.Threading.Tasks;
using garriTra.Helpers.SelectionHelper;
using garriTra.Plugins.CircularLayout.ViewModels;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Moq;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// CircularLayout: the ribbon button opens the layout window. The view model keeps its WPF
    /// window, so the layout runs only in PowerPoint; the selection it binds to is read here.
    /// </summary>
    [Collection("container")]
    public class CircularLayoutTests
    {
        private readonly ApplicationClass _powerPoint = new ApplicationClass();

        [Fact]
        public async Task The_ribbon_button_opens_the_circular_layout_window()
        {
            var (addin, navigation) = await AddinStart.StartWithNavigationAsync(_powerPoint);

            addin.OnAction(new RibbonControl("RibbonButtonCircularLayout"));

            navigation.Verify(n => n.Navigate<CircularLayoutViewModel>(null, default), Times.Once);
        }

        [Fact]
        public void The_layout_binds_to_the_selected_shapes_in_selection_order_and_to_nothing_else()
        {
            AddinStart.NewPluginContainer(_powerPoint);
            var slide = AddinStart.NewSlide(_powerPoint);
            var anchor = slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 50, 20);
            anchor.TextFrame.TextRange.Text = "anchor";
            var member = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeOval, 100, 0, 20, 20);
            var selection = _powerPoint.ActiveWindow.Selection;

            // The first selected shape is the anchor, the others its members.
            anchor.Select();
            member.Select(MsoTriState.msoFalse);
            Assert.Equal(new[] { anchor.Name, member.Name }, selection.GetSelectedShapeRange(false).Cast<Shape>().Select(s => s.Name));

            // Editing a text box still lays out the text box.
            anchor.TextFrame.TextRange.Characters(1, 3).Select();
            Assert.Equal(PpSelectionType.ppSelectionText, selection.Type);
            Assert.Equal(anchor.Name, selection.GetSelectedShapeRange(false)[1].Name);

            // A slide selection gives no shapes: the editor hides.
            slide.Select();
            Assert.Null(selection.GetSelectedShapeRange(false));
        }
    }
}
