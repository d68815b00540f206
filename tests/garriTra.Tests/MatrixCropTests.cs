using System.Threading;
using System.Threading.Tasks;
using garriTra.Models.Client.Session;
using garriTra.Plugins.MatrixCrop.ViewModels;
using Microsoft.Office.Interop.PowerPoint;
using Moq;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// MatrixCrop: the ribbon button opens the window. The cut itself intersects pasted copies
    /// with rectangles (MergeShapes) behind the WPF busy dialog, through the Windows Forms
    /// clipboard, in a view model holding a WPF window field Mono cannot load.
    /// </summary>
    [Collection("container")]
    public class MatrixCropTests
    {
        [Fact]
        public async Task The_button_opens_the_matrix_crop_window()
        {
            var ioc = AddinStart.NewContainer(new Mock<IClient>().Object);
            var navigation = new Mock<IMvxNavigationService>();
            ioc.RegisterSingleton(navigation.Object);
            AddinStart.RegisterPresenterWithoutWindows(ioc);
            var addin = await AddinStart.StartAsync(new ApplicationClass());

            addin.OnAction(new RibbonControl("RibbonButtonMatrixCrop"));

            navigation.Verify(n => n.Navigate<MatrixCropViewModel>(It.IsAny<IMvxBundle>(), It.IsAny<CancellationToken>()), Times.Once);
        }
    }
}
