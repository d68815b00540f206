/*
 * Puts a generated 200 by 100 PNG into PowerPoint in two ways and checks where it lands. The first
 * test inserts it through PictureHelper as a new rectangle covering the slide. The second places
 * it into a selected square through the selection's ReplacePicture. Each test writes its image to
 * a uniquely named temporary file and deletes that file at the end.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using garriTra.Helpers.ShapesHelper;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// The picture library's insert (023 inserts a downloaded picture through 041's PictureHelper).
    /// </summary>
    public class PictureLibraryTests
    {
        [Fact]
        public void An_inserted_picture_fills_a_rectangle_covering_the_slide_at_the_pictures_ratio()
        {
            var path = Path.Combine(Path.GetTempPath(), "garriTra-picture-" + Guid.NewGuid() + ".png");
            // A 2:1 bitmap, so each placement can be checked for a width of twice its height.
            using (var bitmap = new Bitmap(200, 100))
            {
                bitmap.Save(path, ImageFormat.Png);
            }
            var presentation = new ApplicationClass().Presentations.Add();
            var slide = presentation.Slides.Add(1, PpSlideLayout.ppLayoutBlank);
            var size = presentation.PageSetup;

            var picture = PictureHelper.InsertPicture(slide, path);

            // 2:1 over the slide: as tall as the slide, wider than it, overflowing both sides evenly.
            Assert.Equal(size.SlideHeight, picture.Height, 2);
            // On a 960 by 540 slide this gives a height of 540, a width of 1080 and a left edge of
            // (960 - 1080) / 2 = -60.
            Assert.Equal(2 * size.SlideHeight, picture.Width, 2);
            Assert.Equal((size.SlideWidth - picture.Width) / 2, picture.Left, 2);
            Assert.Equal(0, picture.Top, 2);
            Assert.Equal(MsoFillType.msoFillPicture, picture.Fill.Type);
            // A locked aspect ratio keeps the 2:1 proportion when the shape is resized later.
            Assert.Equal(MsoTriState.msoTrue, picture.LockAspectRatio);
            File.Delete(path);
        }

        [Fact]
        public void A_replaced_picture_covers_the_shape_and_stays_centred_in_it()
        {
            var path = Path.Combine(Path.GetTempPath(), "garriTra-picture-" + Guid.NewGuid() + ".png");
            using (var bitmap = new Bitmap(200, 100))
            {
                bitmap.Save(path, ImageFormat.Png);
            }
            var powerPoint = new ApplicationClass();
            var slide = powerPoint.Presentations.Add().Slides.Add(1, PpSlideLayout.ppLayoutBlank);
            var shape = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, 100, 50, 100, 100);
            // ReplacePicture acts on the active window's selection, so the square must be selected
            // first.
            shape.Select();

            powerPoint.ActiveWindow.Selection.ReplacePicture(path);

            // 2:1 over a square: as tall as the shape, twice as wide, centred (offsets are from the centre).
            var crop = shape.PictureFormat.Crop;
            // The picture is scaled to the square's height of 100, which makes it 200 wide; the
            // extra width is split evenly between the two sides.
            Assert.Equal(200, crop.PictureWidth, 2);
            Assert.Equal(100, crop.PictureHeight, 2);
            Assert.Equal(0, crop.PictureOffsetX, 2);
            Assert.Equal(0, crop.PictureOffsetY, 2);
            // The shape keeps its left edge of 100, so replacing the picture does not move it.
            Assert.Equal(100, shape.Left, 2);
            File.Delete(path);
        }
    }
}
