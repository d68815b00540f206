using System.Threading.Tasks;
using garriTra.Helpers.ShapesHelper;
using garriTra.Helpers.SlideHelper;
using garriTra.Plugins.MatrixLayout.ViewModels;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Moq;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// MatrixLayout: the ribbon button opens the layout window. The view model keeps its WPF
    /// window, so the grid is laid out only in PowerPoint; the spacing units it converts are
    /// checked here.
    /// </summary>
    [Collection("container")]
    public class MatrixLayoutTests
    {
        private readonly ApplicationClass _powerPoint = new ApplicationClass();

        [Fact]
        public async Task The_ribbon_button_opens_the_matrix_layout_window()
        {
            var (addin, navigation) = await AddinStart.StartWithNavigationAsync(_powerPoint);

            addin.OnAction(new RibbonControl("RibbonButtonMatrixLayout"));

            navigation.Verify(n => n.Navigate<MatrixLayoutViewModel>(null, default), Times.Once);
        }

        [Fact]
        public void Spacing_in_millimetres_and_slide_percent_is_turned_into_points()
        {
            var shape = AddinStart.NewSlide(_powerPoint).Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 0, 0, 10, 10);
            _powerPoint.ActivePresentation.PageSetup.SlideWidth = 960;
            _powerPoint.ActivePresentation.PageSetup.SlideHeight = 540;

            Assert.Equal(72, UnitConverter.MillimeterToPoint(25.4), 6);
            // Slide percent is taken of the slide the shapes stand on.
            var size = SlideSizeHelper.GetSlideSize(shape.Parent);
            Assert.Equal(960, size.Width);
            Assert.Equal(540, size.Height);
        }
    }
}
