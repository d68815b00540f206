using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using garriTra.Plugins.ExportImagePres.ViewModels;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Moq;
using MvvmCross.ViewModels;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// ExportImagePres: the ribbon button opens the export window, which starts from the slides
    /// selected in PowerPoint; the export asks for a file in the Windows save dialog and runs
    /// behind the WPF busy dialog.
    /// </summary>
    [Collection("container")]
    public class ExportImagePresTests
    {
        [Fact]
        public async Task The_button_opens_the_export_of_the_selected_slides()
        {
            var powerPoint = new ApplicationClass();
            var presentation = powerPoint.Presentations.Add();
            presentation.Slides.Add(1, PpSlideLayout.ppLayoutBlank);
            var second = presentation.Slides.Add(2, PpSlideLayout.ppLayoutBlank);
            var (addin, navigation) = await AddinStart.StartWithNavigationAsync(powerPoint);

            var control = new RibbonControl("RibbonButtonExportImagePresentation");
            Assert.True(addin.GetVisible(control));
            addin.OnAction(control);
            navigation.Verify(n => n.Navigate<ExportImagePresentationViewModel>(It.IsAny<IMvxBundle>(), It.IsAny<CancellationToken>()), Times.Once);

            second.Select();
            var viewModel = new ExportImagePresentationViewModel();
            Assert.Equal(new[] { second.SlideID }, viewModel.Slides.Select(s => s.SlideID));
            Assert.True(viewModel.ExportCommand.CanExecute());
        }
    }
}
