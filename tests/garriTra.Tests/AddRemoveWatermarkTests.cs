using System.Threading.Tasks;
using garriTra.Plugins.AddRemoveWatermark.ViewModels;
using Microsoft.Office.Interop.PowerPoint;
using Moq;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// AddRemoveWatermark: the ribbon button opens the watermark dialog. Its two pages keep a WPF
    /// thumbnail (add) and run behind the WPF busy dialog (add and remove), so the stamping and
    /// removal themselves do not run here.
    /// </summary>
    [Collection("container")]
    public class AddRemoveWatermarkTests
    {
        [Fact]
        public async Task The_ribbon_button_opens_the_watermark_dialog()
        {
            var (addin, navigation) = await AddinStart.StartWithNavigationAsync(new ApplicationClass());

            addin.OnAction(new RibbonControl("RibbonButtonAddRemoveWatermark"));

            navigation.Verify(n => n.Navigate<AddRemoveWatermarkViewModel>(null, default), Times.Once);
        }
    }
}
