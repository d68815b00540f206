/*
 * Checks the circular-crop plug-in against a live PowerPoint: the ribbon button must ask
 * navigation for the crop window, and the Cut helper reproduces the window's apply step. That step
 * first lets the crop factory measure the source shape, then asks for one ring per index on the
 * source's slide. The traced sizes show how the source's radius is shared between rings and
 * spaces.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using garriTra.Models.Client.Session;
using garriTra.Plugins.CircularCrop.Models;
using garriTra.Plugins.CircularCrop.ViewModels;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Moq;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// CircularCrop: the ribbon button opens the window; its apply step (behind the WPF busy
    /// dialog, in a view model holding a WPF window field Mono cannot load) is run here the way
    /// the view model runs it: the factory's cut measures the source, then adds each ring.
    /// </summary>
    [Collection("container")]
    public class CircularCropTests
    {
        /// <summary>
        /// Returns one shape per ring, outermost first; an entry is null when no ring fits.
        /// </summary>
        private static Shape[] Cut(Shape source, int count, double space, bool isFromCenter)
        {
            var crop = new CircularCropFactory().CreateCircularCropMethod(source);
            // Must run before GetShapeCircle, which relies on the guide this call measures.
            crop.SpecifyGuideByCount(source, count, space, isFromCenter);
            var shapes = ((Slide)source.Parent).Shapes;
            // Each ring takes the source's rotation, so rings stay aligned with a turned source.
            return Enumerable.Range(0, count).Select(i => crop.GetShapeCircle(shapes, i, space, source.Rotation)).ToArray();
        }

        [Fact]
        public async Task The_button_opens_the_window_and_an_oval_is_cut_into_rings_with_spaces_between()
        {
            // The navigation mock is registered before the add-in starts, so the button's Navigate
            // call is recorded.
            var ioc = AddinStart.NewContainer(new Mock<IClient>().Object);
            var navigation = new Mock<IMvxNavigationService>();
            ioc.RegisterSingleton(navigation.Object);
            AddinStart.RegisterPresenterWithoutWindows(ioc);
            var powerPoint = new ApplicationClass();
            var slide = powerPoint.Presentations.Add().Slides.Add(1, PpSlideLayout.ppLayoutBlank);
            var addin = await AddinStart.StartAsync(powerPoint);
            addin.OnAction(new RibbonControl("RibbonButtonCircularCrop"));
            navigation.Verify(n => n.Navigate<CircularCropViewModel>(It.IsAny<IMvxBundle>(), It.IsAny<CancellationToken>()), Times.Once);

            var oval = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeOval, 100, 100, 200, 200);
            oval.Rotation = 30;
            oval.Fill.ForeColor.RGB = 0x123456;
            // Radius 100 = 2 rings of 30 + 2 spaces of 20 (one at the centre).
            var rings = Cut(oval, 2, 20, false);
            Assert.All(rings, r => Assert.Equal(MsoAutoShapeType.msoShapeDonut, r.AutoShapeType));
            // Ring 0 keeps the full 200 box; ring 1 moves in by 30 + 20 on each side, giving left
            // 150 and width 100.
            Assert.Equal(new[] { 100f, 150f }, rings.Select(r => r.Left));
            Assert.Equal(new[] { 200f, 100f }, rings.Select(r => r.Width));
            // Donut thickness as a share of width: 30 / 200 = 0.15, and 30 / 100 = 0.3 for the
            // inner ring.
            Assert.Equal(0.15f, rings[0].Adjustments[1], 4);
            Assert.Equal(0.3f, rings[1].Adjustments[1], 4);
            Assert.All(rings, r => Assert.Equal(30f, r.Rotation));
            Assert.All(rings, r => Assert.Equal(0x123456, r.Fill.ForeColor.RGB));
        }

        [Fact]
        public void A_pie_from_the_centre_keeps_its_angles_and_ends_in_a_whole_pie()
        {
            var slide = new ApplicationClass().Presentations.Add().Slides.Add(1, PpSlideLayout.ppLayoutBlank);
            var pie = slide.Shapes.AddShape(MsoAutoShapeType.msoShapePie, 0, 0, 120, 120);
            pie.Adjustments[1] = 90;

            // Radius 60 from the centre = an outer arc of 25, a space of 10, and an inner pie of
            // radius 25.
            var rings = Cut(pie, 2, 10, true);
            Assert.Equal(MsoAutoShapeType.msoShapeBlockArc, rings[0].AutoShapeType);
            // The arc's thickness is stored relative to its width: 25 / 120.
            Assert.Equal(25f, rings[0].Adjustments[3] * 120, 3);
            Assert.Equal(MsoAutoShapeType.msoShapePie, rings[1].AutoShapeType);
            Assert.Equal(50f, rings[1].Width, 3);
            Assert.All(rings, r => Assert.Equal(90f, r.Adjustments[1]));
            Assert.All(rings, r => Assert.Equal(270f, r.Adjustments[2]));
        }

        [Fact]
        public void Spaces_wider_than_the_radius_leave_no_ring()
        {
            var slide = new ApplicationClass().Presentations.Add().Slides.Add(1, PpSlideLayout.ppLayoutBlank);
            var oval = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeOval, 0, 0, 100, 100);
            // Three spaces of 20 need 60, more than the radius of 50.
            Assert.All(Cut(oval, 3, 20, false), Assert.Null);
        }
    }
}
