using System.Threading.Tasks;
using garriTra.Plugins.Eyedropper.ViewModels;
using Microsoft.Office.Interop.PowerPoint;
using Moq;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// Eyedropper: the ribbon button opens the eyedropper window. Its view model keeps the picked
    /// colour as a WPF colour, so applying it to the selection does not run here.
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
    }
}
