using System.Collections.Generic;
using System.Linq;
using garriTra.Models.Plugin;
using garriTra.Plugins.ExportImages.ViewModels;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// ExportImages: the export asks for a file in the Windows save dialog behind the WPF busy
    /// dialog; what runs here is the rule that enables it.
    /// </summary>
    [Collection("container")]
    public class ExportImagesTests
    {
        [Fact]
        public void Export_needs_slides_from_the_range_selector()
        {
            AddinStart.NewPluginContainer();
            var presentation = new ApplicationClass().Presentations.Add();
            presentation.Slides.Add(1, PpSlideLayout.ppLayoutBlank);
            var viewModel = new ExportImagesViewModel();
            Assert.False(viewModel.ExportCommand.CanExecute());

            viewModel.Slides = presentation.Slides.OfType<Slide>().ToList();
            Assert.True(viewModel.ExportCommand.CanExecute());
            viewModel.Slides = new List<Slide>();
            Assert.False(viewModel.ExportCommand.CanExecute());
        }
    }
}
