/*
 * Runs the presentation rating checks against a one-slide presentation that each test gets fresh.
 * The constructor builds it in PowerPoint and saves it to a unique temporary .pptx. Rate opens
 * that file read-only with the Open XML SDK and gives it, together with a live presentation, to a
 * rating item; Edit rewrites the file directly. Changes made through Edit reach only the file,
 * while changes made in PowerPoint reach the file only after SaveAs, so tests use one path or save
 * in between. The remaining tests run the view model's rating command and the solve commands
 * against a mocked client.
 */
using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using garriTra.Models.Client.Session;
using garriTra.Models.Plugin;
using garriTra.Plugins.PresentationRating.Helpers;
using garriTra.Plugins.PresentationRating.Model;
using garriTra.Plugins.PresentationRating.ViewModels;
using Moq;
using MvvmCross.Base;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;
using SessionAction = garriTra.Models.Client.Session.Action;

namespace garriTra.Tests
{
    /// <summary>
    /// PresentationRating: each check reads the saved file of the presentation (and the live
    /// presentation) the way the rating command runs them. The window itself needs WPF.
    /// </summary>
    [Collection("container")]
    public class PresentationRatingTests : IDisposable
    {
        /// <summary>
        /// The N format writes the GUID without hyphens, and each test instance gets its own file.
        /// </summary>
        private readonly string _path = Path.Combine(Path.GetTempPath(), $"garriTra-rating-{Guid.NewGuid():N}.pptx");
        private readonly Presentation _presentation;

        public PresentationRatingTests()
        {
            _presentation = new ApplicationClass().Presentations.Add();
            var slide = _presentation.Slides.Add(1, PpSlideLayout.ppLayoutBlank);
            // Three words in one paragraph: the rating command test expects exactly these counts.
            slide.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, 10, 200, 40).TextFrame.TextRange.Text = "Rating the file";
            _presentation.SaveAs(_path);
        }

        public void Dispose() => File.Delete(_path);

        /// <summary>
        /// Returns the item's IsValid after Process. The live presentation defaults to the one
        /// built in the constructor, which can differ from the file if it was changed without
        /// saving.
        /// </summary>
        private bool? Rate(RatingItem item, Presentation presentation = null)
        {
            using var document = PresentationDocument.Open(_path, false);
            item.Process(presentation ?? _presentation, document);
            return item.IsValid;
        }

        /// <summary>
        /// Opened for editing, the document saves its changes when it is disposed at the end of the
        /// using, so a later Rate sees them. A later SaveAs from PowerPoint would overwrite them.
        /// </summary>
        private void Edit(Action<PresentationPart> edit)
        {
            using var document = PresentationDocument.Open(_path, true);
            edit(document.PresentationPart);
        }

        private static void AddFonts(PresentationPart part, params string[] typefaces)
        {
            // Each typeface becomes a separate shape on the first slide, holding one run whose
            // Latin font is that typeface.
            var tree = part.SlideParts.First().Slide.CommonSlideData.ShapeTree;
            foreach (var typeface in typefaces)
            {
                // Ids are 100 plus the tree's current child count. The count grows with each
                // append, so shapes added in one call get distinct ids.
                tree.AppendChild(new P.Shape(
                    new P.NonVisualShapeProperties(new P.NonVisualDrawingProperties { Id = (UInt32Value)(100u + (uint)tree.ChildElements.Count), Name = typeface },
                        new P.NonVisualShapeDrawingProperties(), new P.ApplicationNonVisualDrawingProperties()),
                    new P.ShapeProperties(),
                    new P.TextBody(new A.BodyProperties(), new A.Paragraph(new A.Run(new A.RunProperties(new A.LatinFont { Typeface = typeface }), new A.Text(typeface))))));
            }
        }

        [Fact]
        public async Task The_rating_command_rates_the_active_presentation_and_reports_the_result()
        {
            // The dispatcher and a mocked client are registered before the view model is created.
            var ioc = AddinStart.NewPluginContainer(_presentation.Application);
            ioc.RegisterSingleton<IMvxMainThreadAsyncDispatcher>(new MvxMainThreadAsyncDispatcher());
            var client = new Mock<IClient>();
            ioc.RegisterSingleton(client.Object);
            var viewModel = new PresentationRatingViewModel();
            await viewModel.InitializeViewModel();

            // RatingCommand is an MvxAsyncCommand, so ExecuteAsync awaits the whole rating before
            // the asserts run.
            await ((MvvmCross.Commands.MvxAsyncCommand)viewModel.RatingCommand).ExecuteAsync();

            Assert.Equal(ScannedKind.Results, viewModel.SelectScannedKind);
            Assert.Equal(100, viewModel.ShowValue);
            Assert.True(viewModel.RatingItems.Single(item => item.Name == RatingKind.Font).IsValid);
            // The posted data must mark the font check passed and the guide check failed, and
            // describe one slide, three words, one paragraph and a widescreen format.
            client.Verify(c => c.Request<Response<object>>(HttpMethod.Post, "api/Profile/AddPresentationRatingData",
                It.Is<RatingDataTrackModel>(m => m.RatingDetail["Font"] && !m.RatingDetail["Guide"] && m.PresentationInformation.Slides == 1
                    && m.PresentationInformation.Words == 3 && m.PresentationInformation.Paragraphs == 1 && m.PresentationInformation.PresentationFormat == "Widescreen"),
                It.IsAny<CancellationToken>()));
        }

        [Fact]
        public async Task The_theme_and_colour_solve_commands_open_the_libraries()
        {
            var client = new Mock<IClient>();
            var open = new SessionAction(ActionKind.GotoUrl, null, "libraries");
            // The Libraries request answers with one button whose action is open; HandleAction is
            // then expected to receive that same action.
            client.Setup(c => c.Request<Response<System.Collections.Generic.List<RibbonButton>>>(HttpMethod.Get, "Libraries", null, It.IsAny<CancellationToken>()))
                .ReturnsAsync(new Response<System.Collections.Generic.List<RibbonButton>>(0, null, new System.Collections.Generic.List<RibbonButton> { new RibbonButton("Libraries", null, "Libraries", null, null, null, open) }));
            await AddinStart.StartAsync(client.Object);

            await ((MvvmCross.Commands.MvxAsyncCommand)new ThemeRatingItem().SolveCommand).ExecuteAsync();
            await ((MvvmCross.Commands.MvxAsyncCommand)new ColorRatingItem().SolveCommand).ExecuteAsync();

            // Each of the two solve commands passes the action on once.
            client.Verify(c => c.HandleAction(open), Times.Exactly(2));
        }

        [Fact]
        public void Rating_a_saved_presentation_runs_each_check_on_its_file()
        {
            // The fresh file passes the font and image checks but fails the guide check, because
            // it has no guides yet.
            Assert.True(Rate(new FontRatingItem()));
            Assert.True(Rate(new ImageRatingItem()));
            Assert.False(Rate(new GuideRatingItem()));
            Assert.Equal(RatingKind.Guide, new GuideRatingItem().Name);

            // Guides set in PowerPoint are saved with the file.
            _presentation.Guides.Add(PpGuideOrientation.ppVerticalGuide, 480);
            _presentation.Guides.Add(PpGuideOrientation.ppHorizontalGuide, 270);
            // SaveAs to the same path replaces the file, so the next Rate reads the two guides.
            _presentation.SaveAs(_path);
            Assert.True(Rate(new GuideRatingItem()));

            // A file keeps its own layouts: without the unused ones, every layout of the opened file serves a slide.
            Assert.False(Rate(new LayoutRatingItem()));
            // Every custom layout except "Blank" is deleted. The list is built before deleting so
            // the collection is not changed while it is being enumerated.
            foreach (var layout in _presentation.SlideMaster.CustomLayouts.OfType<CustomLayout>().Where(layout => layout.Name != "Blank").ToList())
                layout.Delete();
            _presentation.SaveAs(_path);
            // The saved file is reopened read-only, titled and without a window, so the live
            // presentation handed to the check has only the file's own layouts.
            Assert.True(Rate(new LayoutRatingItem(), _presentation.Application.Presentations.Open(_path, MsoTriState.msoTrue, MsoTriState.msoFalse, MsoTriState.msoFalse)));
        }

        [Fact]
        public void Font_check_allows_two_fonts_outside_the_standard_ones()
        {
            // Changes pile up in the file: the second Edit adds Georgia to the four typefaces
            // already there, and only then does the check fail.
            Edit(part => AddFonts(part, "Calibri", "Arial", "Segoe UI", "Consolas"));
            Assert.True(Rate(new FontRatingItem()));

            Edit(part => AddFonts(part, "Georgia"));
            Assert.False(Rate(new FontRatingItem()));
        }

        [Fact]
        public void Image_check_fails_on_a_picture_over_one_megabyte_of_a_million_bytes()
        {
            Edit(part =>
            {
                // An image part of exactly 1,000,000 bytes still passes.
                var image = part.SlideParts.First().AddImagePart(ImagePartType.Png);
                using var stream = new MemoryStream(new byte[1000 * 1000]);
                image.FeedData(stream);
            });
            Assert.True(Rate(new ImageRatingItem()));

            Edit(part =>
            {
                // A second part of 1,000,001 bytes, one byte over, makes the check fail while the
                // first part stays in the file.
                var image = part.SlideParts.First().AddImagePart(ImagePartType.Png);
                using var stream = new MemoryStream(new byte[1000 * 1000 + 1]);
                image.FeedData(stream);
            });
            Assert.False(Rate(new ImageRatingItem()));
        }

        [Fact]
        public void Guide_check_passes_on_view_guides_other_than_one_horizontal_then_one_vertical()
        {
            // Each call replaces the whole view properties with one guide list, all guides at
            // position 100, so guides from a previous call do not remain.
            void SetGuides(params P.DirectionValues[] orientations) => Edit(part =>
            {
                var view = part.ViewPropertiesPart ?? part.AddNewPart<ViewPropertiesPart>();
                view.ViewProperties = new P.ViewProperties(new P.SlideViewProperties(new P.CommonSlideViewProperties(
                    new P.CommonViewProperties(new P.ScaleFactor(new A.ScaleX { Numerator = 1, Denominator = 1 }, new A.ScaleY { Numerator = 1, Denominator = 1 }), new P.Origin { X = 0, Y = 0 }),
                    new P.GuideList(orientations.Select(orientation => new P.Guide { Orientation = orientation, Position = 100 })))));
            });

            // One horizontal guide followed by one vertical guide fails; the reverse order passes,
            // and so does a list of three.
            SetGuides(P.DirectionValues.Horizontal, P.DirectionValues.Vertical);
            Assert.False(Rate(new GuideRatingItem()));

            SetGuides(P.DirectionValues.Vertical, P.DirectionValues.Horizontal);
            Assert.True(Rate(new GuideRatingItem()));

            SetGuides(P.DirectionValues.Horizontal, P.DirectionValues.Vertical, P.DirectionValues.Vertical);
            Assert.True(Rate(new GuideRatingItem()));
        }

        [Fact]
        public void Theme_check_needs_a_title_and_subtitle_on_the_first_slide()
        {
            // The blank first slide fails the check.
            Assert.False(Rate(new ThemeRatingItem()));

            // The title slide is added only in PowerPoint and not saved, so the pass comes from
            // the live presentation and not from the file.
            _presentation.Slides.Add(1, PpSlideLayout.ppLayoutTitle);
            Assert.True(Rate(new ThemeRatingItem()));
        }

        [Fact]
        public void Result_descriptions_are_keyed_by_problem_count()
        {
            // Three results are keyed 0 to 2, and the description of key 2 contains that key.
            var results = RatingResult.CreateRatingResults(3);

            Assert.Equal(new[] { 0, 1, 2 }, results.Keys);
            Assert.Equal("PresentationRating_2_Description", results[2].Description);
        }
    }
}
