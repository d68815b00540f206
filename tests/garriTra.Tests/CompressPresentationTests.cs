/*
 * Exercises the cleaning kinds against a live PowerPoint application. Each test builds shapes,
 * notes, comments or animations on one blank slide, asks a kind to Count them on a slide or a
 * shape, and then calls TryClean and checks what is left. The constructor registers the plugin
 * container for the same application before any presentation exists, so the off-slide kind can
 * resolve IAddin from it. The last test runs the image compressor on a generated JPEG.
 */
using System.Linq;
using garriTra.Models.Plugin;
using garriTra.Plugins.CompressPresentation.Models;
using garriTra.Helpers.SlideHelper;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// CompressPresentation: each kind counts what it would clean on a slide or shape and cleans
    /// it. The window itself (progress dialogs, save dialog, image walk) rests on WPF and a
    /// window field, which do not load here.
    /// </summary>
    [Collection("container")]
    public class CompressPresentationTests
    {
        /// <summary>
        /// Each test instance starts its own PowerPoint application, and the constructor adds one
        /// presentation holding a single blank slide.
        /// </summary>
        private readonly ApplicationClass _powerPoint = new ApplicationClass();
        private readonly Presentation _presentation;
        private readonly Slide _slide;

        public CompressPresentationTests()
        {
            AddinStart.NewPluginContainer(_powerPoint);
            _presentation = _powerPoint.Presentations.Add();
            _slide = _presentation.Slides.Add(1, PpSlideLayout.ppLayoutBlank);
        }

        /// <summary>
        /// Every test shape is a 100 by 100 rectangle placed by its top-left corner, so a left of
        /// -50 leaves half of it past the slide's left edge.
        /// </summary>
        private Shape Add(float left, float top) => _slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, left, top, 100, 100);

        [Fact]
        public void Shapes_reaching_off_the_slide_are_counted_and_deleted()
        {
            var inside = Add(10, 10);
            var partly = Add(-50, 10);
            // Placed 10 points past the slide width, this shape lies wholly off the right edge.
            // Beside partly, it shows that partial and full overhang both count as 1.
            var beyond = Add(_presentation.PageSetup.SlideWidth + 10, 10);
            var kind = new CompressPresentationOffSlideContent(MvvmCross.Mvx.IoCProvider.Resolve<IAddin>());

            Assert.Equal(0, kind.Count(inside));
            Assert.Equal(1, kind.Count(partly));
            Assert.Equal(1, kind.Count(beyond));
            // A hidden shape is measured as it stands and stays hidden.
            beyond.Visible = MsoTriState.msoFalse;
            Assert.Equal(1, kind.Count(beyond));
            Assert.Equal(MsoTriState.msoFalse, beyond.Visible);
            // Slides are not shapes.
            Assert.Equal(0, kind.Count(_slide));

            // Only partly is removed. Cleaning inside changes nothing, and beyond is never
            // cleaned, so the names left are inside then beyond, in the order they were added.
            kind.TryClean(partly);
            kind.TryClean(inside);

            Assert.Equal(new[] { inside.Name, beyond.Name }, _slide.Shapes.Cast<Shape>().Select(s => s.Name));
        }

        [Fact]
        public void Hidden_shapes_are_counted_and_deleted()
        {
            var shown = Add(10, 10);
            var hidden = Add(10, 10);
            hidden.Visible = MsoTriState.msoFalse;
            var kind = new CompressPresentationInvisibleContent();

            Assert.Equal(0, kind.Count(shown));
            Assert.Equal(1, kind.Count(hidden));
            // Cleaning the visible shape does nothing, as the final list of names confirms.
            kind.TryClean(hidden);
            kind.TryClean(shown);

            Assert.Equal(new[] { shown.Name }, _slide.Shapes.Cast<Shape>().Select(s => s.Name));
        }

        [Fact]
        public void Slide_notes_are_counted_and_emptied()
        {
            var kind = new CompressPresentationNote();
            Assert.Equal(0, kind.Count(_slide));

            _slide.SetNotes("speaker notes");
            Assert.Equal(1, kind.Count(_slide));
            kind.TryClean(_slide);

            Assert.Equal(string.Empty, _slide.GetNotes());
            Assert.Equal(0, kind.Count(_slide));
        }

        [Fact]
        public void Slide_animations_are_counted_and_removed()
        {
            var shape = Add(10, 10);
            // Two effects on one shape count as 2 on the slide. The same kind counts 0 on the
            // shape itself.
            _slide.TimeLine.MainSequence.AddEffect(shape, MsoAnimEffect.msoAnimEffectFade);
            _slide.TimeLine.MainSequence.AddEffect(shape, MsoAnimEffect.msoAnimEffectFly);
            var kind = new CompressPresentationAnimation();

            Assert.Equal(2, kind.Count(_slide));
            Assert.Equal(0, kind.Count(shape));
            kind.TryClean(_slide);

            Assert.Equal(0, _slide.TimeLine.MainSequence.Count);
        }

        [Fact]
        public void Notes_comments_and_animations_are_counted_on_a_saved_copy_opened_again()
        {
            _slide.SetNotes("speaker notes");
            _slide.Comments.Add(10, 10, "Reviewer", "R", "shorten this");
            _slide.TimeLine.MainSequence.AddEffect(Add(10, 10), MsoAnimEffect.msoAnimEffectFade);
            // A second, click-triggered effect goes into an interactive sequence of its own rather
            // than the main sequence.
            _slide.TimeLine.InteractiveSequences.Add().AddEffect(Add(120, 10), MsoAnimEffect.msoAnimEffectAppear, MsoAnimateByLevel.msoAnimateLevelNone, MsoAnimTriggerType.msoAnimTriggerOnShapeClick);
            // A random temporary name keeps runs apart, and the finally block deletes the file
            // even when an assertion fails.
            var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName() + ".pptx");
            _presentation.SaveCopyAs(path);
            try
            {
                // All three flags are false, so the copy opens editable, with its own name and
                // with no window.
                var copy = _powerPoint.Presentations.Open(path, MsoTriState.msoFalse, MsoTriState.msoFalse, MsoTriState.msoFalse).Slides[1];

                Assert.Equal(1, new CompressPresentationNote().Count(copy));
                Assert.Equal(1, new CompressPresentationComment().Count(copy));
                // The trigger effect's interactive sequence is saved beside the main one.
                Assert.Equal(2, new CompressPresentationAnimation().Count(copy));
            }
            finally
            {
                System.IO.File.Delete(path);
            }
        }

        [Fact]
        public void A_selected_kind_labels_its_count()
        {
            // Only TotalCount is set here; the test expects that to put the count at the front of
            // the label and to mark the kind as selected.
            var kind = new CompressPresentationInvisibleContent { TotalCount = 3 };

            Assert.Equal("3 无用占位", kind.CountString);
            Assert.True(kind.IsSelected);
        }

        [Fact]
        public void Compressing_pictures_runs_the_optimiser_beside_the_add_in()
        {
            // Builds a 200 by 200 picture whose red follows x, green follows y and blue is x*y mod
            // 256, so it has fine detail to compress. The pixel at (10, 20), for example, is (10,
            // 20, 200). The picture is then encoded with the given JPEG quality.
            byte[] Jpeg(int quality)
            {
                using var bitmap = new System.Drawing.Bitmap(200, 200);
                for (var x = 0; x < 200; x++)
                    for (var y = 0; y < 200; y++)
                        bitmap.SetPixel(x, y, System.Drawing.Color.FromArgb(x, y, (x * y) % 256));
                var codec = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == System.Drawing.Imaging.ImageFormat.Jpeg.Guid);
                using var stream = new System.IO.MemoryStream();
                bitmap.Save(stream, codec, new System.Drawing.Imaging.EncoderParameters(1) { Param = { [0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long) quality) } });
                return stream.ToArray();
            }

            var original = Jpeg(100);
            var compressed = garriTra.Helpers.ImageHelper.ImageCompressorHelper.CompressImage(original, 40);

            // With 40 passed to CompressImage, the result must be under half the size of the
            // quality-100 original.
            Assert.True(compressed.Length < original.Length / 2);
        }
    }
}
