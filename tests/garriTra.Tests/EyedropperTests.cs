using System.Threading.Tasks;
using ColorSpaces;
using ColorSpaces.Converters;
using garriTra.Plugins.Eyedropper.ViewModels;
using Microsoft.Office.Interop.PowerPoint;
using Moq;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// Eyedropper: the ribbon button opens the eyedropper window. Its view model keeps the picked
    /// colour as a WPF colour, so applying it to the selection does not run here; the colour number
    /// it writes to the shapes is checked.
    /// </summary>
    [Collection("container")]
    public class EyedropperTests
    {
        [Fact]
        public async Task The_ribbon_button_opens_the_eyedropper_window()
        {
            var (addin, navigation) = await AddinStart.StartWithNavigationAsync(new ApplicationClass());

            addin.OnAction(new RibbonControl("RibbonButtonEyedropper"));

            navigation.Verify(n => n.Navigate<EyedropperViewModel>(null, default), Times.Once);
        }

        [Fact]
        public void The_picked_colour_is_written_as_Offices_colour_number_with_red_in_the_low_byte()
        {
            Assert.Equal(0x0000FF, new Rgb(255, 0, 0).ToLong());
            Assert.Equal(0xFF0000, new Rgb(0, 0, 255).ToLong());
            // Fractions are cut off, and the number reads back to the same channels.
            Assert.Equal(0x563412, new Rgb(0x12, 0x34, 86.9).ToLong());
            Assert.Equal(new Rgb(0x12, 0x34, 0x56), 0x563412.ToRgb());
        }

        [Fact]
        public void A_colour_converts_to_xyz_through_rgb()
        {
            var white = new Rgb(255, 255, 255).To<Xyz>();

            Assert.Equal(95.05, white.X, 1);
            Assert.Equal(100, white.Y, 1);
        }
    }
}
