/*
 * Tests that drive the guides view model against a live PowerPoint presentation and read the
 * resulting guide positions back from its Guides collections. Each test gets a fresh plugin
 * container and a new presentation with one blank slide from the constructor. OpenAsync
 * initializes a view model as the window would. Persistence is checked by finalizing one view
 * model and opening another on the same presentation. The last test calls GuidesFactory directly
 * with a fixed 960 by 540 size, so its expected numbers do not depend on the slide size.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using garriTra.Models.Plugin;
using garriTra.Plugins.UniformGuides.Models;
using garriTra.Plugins.UniformGuides.ViewModels;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.Base;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// UniformGuides: the chosen preset's margin, header and footer guides are drawn on the slides
    /// and their masters, and the choice stays with the presentation.
    /// </summary>
    [Collection("container")]
    public class UniformGuidesTests
    {
        private readonly ApplicationClass _powerPoint = new ApplicationClass();
        private readonly Presentation _presentation;

        public UniformGuidesTests()
        {
            AddinStart.NewPluginContainer(_powerPoint);
            _presentation = _powerPoint.Presentations.Add();
            _presentation.Slides.Add(1, PpSlideLayout.ppLayoutBlank);
        }

        /// <summary>
        /// Sorting makes comparisons independent of the order in which guides were added;
        /// horizontal and vertical guides are checked separately.
        /// </summary>
        private static float[] Positions(Guides guides, PpGuideOrientation orientation) =>
            guides.Cast<Guide>().Where(g => g.Orientation == orientation).Select(g => g.Position).OrderBy(p => p).ToArray();

        private async Task<UniformGuidesViewModel> OpenAsync()
        {
            var viewModel = new UniformGuidesViewModel();
            await viewModel.InitializeViewModel();
            return viewModel;
        }

        [Fact]
        public async Task Choosing_a_preset_draws_its_guides_on_the_slides_and_masters()
        {
            // This stray vertical guide is not in the preset, so the exact two-element check below
            // also shows that choosing a preset replaces the existing guides.
            _presentation.Guides.Add(PpGuideOrientation.ppVerticalGuide, 10);
            var viewModel = await OpenAsync();
            Assert.True(viewModel.IsSupport);

            // Normal: header 15 %, footer 9 %, sides 5.5 %, interval 1.5 %, no top or bottom margin.
            viewModel.SelectedGuidesSetting = viewModel.GuidesSettings.Single(s => s.Id == "GuidesStyle_Normal");

            var width = _presentation.PageSetup.SlideWidth;
            var height = _presentation.PageSetup.SlideHeight;
            foreach (var guides in new[] { _presentation.Guides, _presentation.SlideMaster.Guides })
            {
                Assert.Equal(new[] { width * 0.055f, width * (1 - 0.055f) }, Positions(guides, PpGuideOrientation.ppVerticalGuide), new FloatComparer());
                // Ratios for Normal: header 0.15, then 0.15 + 0.015 = 0.165 after the interval;
                // footer 1 - 0.09 = 0.91, then 0.91 - 0.015 = 0.895.
                Assert.Equal(new[] { height * 0.15f, height * 0.165f, height * 0.895f, height * 0.91f }, Positions(guides, PpGuideOrientation.ppHorizontalGuide), new FloatComparer());
            }
            Assert.Equal(MsoTriState.msoTrue, _powerPoint.DisplayGuides);

            // Centre guides: half the width, and the middle of the band between header and footer.
            viewModel.IsCenterGuidesVisible = true;
            Assert.Contains(Positions(_presentation.Guides, PpGuideOrientation.ppVerticalGuide), p => System.Math.Abs(p - width / 2) < 0.01);
            // The band runs from 0.15 to 0.91 of the height, so its middle is (0.15 + 0.91) / 2 =
            // 0.53, which equals 0.5 + (15 - 9) / 200.
            Assert.Contains(Positions(_presentation.Guides, PpGuideOrientation.ppHorizontalGuide), p => System.Math.Abs(p - height * (0.5f + (15 - 9) / 200f)) < 0.01);

            // Slide guides off: only the masters keep theirs.
            viewModel.IsNormalGuides = false;
            Assert.Equal(0, _presentation.Guides.Count);
            Assert.NotEqual(0, _presentation.SlideMaster.Guides.Count);
        }

        [Fact]
        public async Task The_chosen_preset_is_kept_with_the_presentation()
        {
            var viewModel = await OpenAsync();
            viewModel.SelectedGuidesSetting = viewModel.GuidesSettings.Single(s => s.Id == "GuidesStyle_Wide");
            // Finalizing stores the selection with the presentation, and the next OpenAsync reads
            // it back.
            await viewModel.FinalizeViewModel();

            var reopened = await OpenAsync();

            Assert.Equal("GuidesStyle_Wide", reopened.SelectedGuidesSetting.Id);
            Assert.Equal(2.5, reopened.CurrentGuidesSetting.IntervalMargin);
        }

        [Fact]
        public async Task An_edit_of_a_preset_stays_and_shows_as_unsaved()
        {
            var viewModel = await OpenAsync();
            viewModel.SelectedGuidesSetting = viewModel.GuidesSettings.Single(s => s.Id == "GuidesStyle_Normal");
            await viewModel.FinalizeViewModel();
            var reopened = await OpenAsync();

            // Editing the reopened preset is expected to switch the selection away from the named
            // preset and keep the edited value.
            reopened.CurrentGuidesSetting.SideMargin = 3;

            // The edit moves onto a new unnamed entry, measured against the preset.
            Assert.Equal(3, reopened.CurrentGuidesSetting.SideMargin);
            Assert.Null(reopened.SelectedGuidesSetting.Name);
            Assert.True(reopened.SelectedGuidesSetting.IsSettingChanged);
        }

        [Fact]
        public async Task Reset_brings_an_edited_custom_layout_back_to_its_saved_values()
        {
            var viewModel = await OpenAsync();
            // The side margin of 4 is what Reset must restore, so the vertical guides return to 4
            // % and 96 % of the width.
            var mine = new GuidesSettingsWithName(null, "Mine", Kind.Custom, new GuidesSetting(15, 0, 9, 0, 4, 1.5));
            viewModel.GuidesSettings.Add(mine);
            viewModel.SelectedGuidesSetting = mine;
            viewModel.CurrentGuidesSetting.SideMargin = 3;

            viewModel.ResetCurrentGuidesSettingCommand.Execute();

            var width = _presentation.PageSetup.SlideWidth;
            Assert.Equal(4, viewModel.CurrentGuidesSetting.SideMargin);
            Assert.False(mine.IsSettingChanged);
            Assert.False(viewModel.IsNotSaved);
            Assert.Equal(new[] { width * 0.04f, width * (1 - 0.04f) }, Positions(_presentation.Guides, PpGuideOrientation.ppVerticalGuide), new FloatComparer());
        }

        [Fact]
        public async Task Closing_with_unsaved_guides_is_held_for_confirmation()
        {
            // The closing check resolves a main-thread dispatcher through MvvmCross, so one is
            // registered before the view model is opened.
            MvvmCross.Mvx.IoCProvider.RegisterSingleton<IMvxMainThreadAsyncDispatcher>(new MvxMainThreadAsyncDispatcher());
            var viewModel = await OpenAsync();
            // The same event args are reused, so the final Cancel value comes from the second,
            // unsaved close.
            var closing = new System.ComponentModel.CancelEventArgs();
            viewModel.OnViewClosing(null, closing);
            Assert.False(closing.Cancel);

            // An edit of the margins leaves the choice unsaved.
            viewModel.SelectedGuidesSetting = viewModel.GuidesSettings.Single(s => s.Id == "GuidesStyle_Normal");
            viewModel.CurrentGuidesSetting.SideMargin = 3;
            Assert.True(viewModel.IsNotSaved);
            viewModel.OnViewClosing(null, closing);

            Assert.True(closing.Cancel);
        }

        [Fact]
        public void Margins_at_the_slide_edge_add_no_guide()
        {
            var guides = _presentation.Guides;

            // With every margin at zero, each computed line falls on a slide edge and none is
            // added.
            new GuidesFactory().Refresh(new[] { new[] { guides } }, new GuidesSetting(), false, new Size(960, 540));

            // All zero: the side guides sit on the edges, header and footer lines likewise.
            Assert.Equal(0, guides.Count);
            // 10 % of 540 is 54, and 540 - 54 = 486. Three horizontal guides land on each of these
            // positions.
            new GuidesFactory().Refresh(new[] { new[] { guides } }, new GuidesSetting(topMargin: 10, bottomMargin: 10), false, new Size(960, 540));
            // The margin, header and footer lines coincide when header and footer are empty.
            Assert.Equal(new[] { 54f, 54f, 54f, 486f, 486f, 486f }, Positions(guides, PpGuideOrientation.ppHorizontalGuide));
        }

        private sealed class FloatComparer : System.Collections.Generic.IEqualityComparer<float>
        {
            public bool Equals(float x, float y) => System.Math.Abs(x - y) < 0.01;

            /// <summary>
            /// A constant hash keeps values that fall within the tolerance from being sorted apart
            /// by hash. Equality then rests on Equals alone.
            /// </summary>
            public int GetHashCode(float obj) => 0;
        }
    }
}
