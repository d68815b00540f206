using System;
using System.Threading;
using System.Threading.Tasks;
using garriTra.Plugins.UniformFont;
using garriTra.Plugins.UniformFont.Models;
using garriTra.Plugins.UniformFont.ViewModels;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Moq;
using MvvmCross.ViewModels;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// UniformFont: the ribbon button opens the window; in theme mode Apply writes the chosen
    /// East Asian and Latin fonts into the theme's font scheme. The pass over the text frames
    /// that follows runs behind the WPF busy dialog, whose controller Mono cannot load.
    /// </summary>
    [Collection("container")]
    public class UniformFontTests
    {
        [Fact]
        public async Task The_button_opens_the_window_and_theme_mode_sets_the_theme_fonts()
        {
            var powerPoint = new ApplicationClass();
            var presentation = powerPoint.Presentations.Add();
            presentation.Slides.Add(1, PpSlideLayout.ppLayoutTitle);
            var (addin, navigation) = await AddinStart.StartWithNavigationAsync(powerPoint);
            addin.OnAction(new RibbonControl("RibbonButtonUniformFont"));
            navigation.Verify(n => n.Navigate<UniformFontViewModel>(It.IsAny<IMvxBundle>(), It.IsAny<CancellationToken>()), Times.Once);

            var viewModel = new UniformFontViewModel(NullLogger.Instance);
            Assert.Equal(UniformFontMode.Theme, viewModel.UniformFontMode);
            var error = await Assert.ThrowsAsync<Exception>(() => viewModel.Apply());
            Assert.Equal(LocalizationContext.UniformFontViewModel_EastAsianFontIsNull, error.Message);

            viewModel.EastAsianFont = "SimHei";
            viewModel.LatinFont = "Georgia";
            await Assert.ThrowsAsync<TypeLoadException>(() => viewModel.Apply());

            var scheme = presentation.SlideMaster.Theme.ThemeFontScheme;
            Assert.Equal("SimHei", scheme.MajorFont[MsoFontLanguageIndex.msoThemeEastAsian].Name);
            Assert.Equal("SimHei", scheme.MinorFont[MsoFontLanguageIndex.msoThemeEastAsian].Name);
            Assert.Equal("Georgia", scheme.MajorFont[MsoFontLanguageIndex.msoThemeLatin].Name);
            Assert.Equal("Georgia", scheme.MinorFont[MsoFontLanguageIndex.msoThemeLatin].Name);
        }
    }
}
