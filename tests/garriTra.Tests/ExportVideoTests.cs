using System.Threading.Tasks;
using garriTra.Models.Plugin;
using garriTra.Plugins.ExportVideo.Models;
using garriTra.Plugins.ExportVideo.ViewModels;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.Base;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// ExportVideo: the video is asked for in the Windows save dialog and rendered behind the WPF
    /// busy dialog; what runs here is the choice of the video settings the render gets.
    /// </summary>
    [Collection("container")]
    public class ExportVideoTests
    {
        private static async Task<ExportVideoViewModel> OpenAsync(string version)
        {
            var ioc = AddinStart.NewPluginContainer(new ApplicationClass(version));
            ioc.RegisterSingleton<IMvxMainThreadAsyncDispatcher>(new MvxMainThreadAsyncDispatcher());
            var viewModel = new ExportVideoViewModel();
            await viewModel.InitializeViewModel();
            return viewModel;
        }

        [Fact]
        public async Task A_preset_gives_the_video_its_resolution_and_a_changed_value_makes_the_choice_custom()
        {
            var viewModel = await OpenAsync("16.0");

            viewModel.SelectedSetting = ExportVideoPreset.LowQuality;
            Assert.Equal(480, viewModel.ExportVideoSetting.VertResolution);
            Assert.Equal(ExportVideoPreset.LowQuality, viewModel.SelectedSetting);
            viewModel.SelectedSetting = ExportVideoPreset.PresentationQuality;
            Assert.Equal(1080, viewModel.ExportVideoSetting.VertResolution);
            Assert.Equal(30, viewModel.ExportVideoSetting.FramesPerSecond);
            Assert.Equal(ExportVideoPreset.PresentationQuality, viewModel.SelectedSetting);

            viewModel.ExportVideoSetting.FramesPerSecond = 24;
            Assert.Equal(ExportVideoPreset.Custom, viewModel.SelectedSetting);
            Assert.Equal(24, viewModel.ExportVideoSetting.FramesPerSecond);
        }

        [Fact]
        public async Task PowerPoint_after_2010_saves_mp4()
        {
            // The version is read once per process; PowerPoint 2010 and earlier get the wmv filter.
            var viewModel = await OpenAsync("16.0");
            Assert.EndsWith("*.mp4", viewModel.DialogFilter);
        }
    }
}
