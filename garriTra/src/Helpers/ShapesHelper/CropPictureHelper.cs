/*
 * Crops PowerPoint picture shapes so the image fills a target frame. CropShapePictureToSize sets
 * the frame size and delegates to CropShapePictureToFilledSize, which measures the picture's
 * original size by resetting crop and scale, then trims equal amounts from opposite edges.
 * CropFilledPictureToFilledSize keeps the frame and sizes the picture through the crop object
 * instead.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Helpers.ImageHelper;
using System.Runtime.InteropServices;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using System.Runtime.CompilerServices;

namespace garriTra.Helpers.ShapesHelper
{
    public static class CropPictureHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CropShapePictureToSize(Shape picture, float destWidth, float destHeight)
        {
            var rect = PositionHelper.GetRect(picture);

            picture.LockAspectRatio = MsoTriState.msoFalse;
            rect.Width = destWidth;
            rect.Height = destHeight;

            CropShapePictureToFilledSize(picture, destWidth, destHeight);

            // Cropping alters the frame, so the saved rect, now holding the requested width and
            // height, is reapplied.
            PositionHelper.RestoreRect(picture, rect);
            picture.LockAspectRatio = MsoTriState.msoTrue;

        }


        [MethodImpl(MethodImplOptions.NoInlining)]

        public static void CropShapePictureToFilledSize(Shape picture, float destWidth, float destHeight)
        {
            var orignalSize = CropPictureToNewSizeNonUniform(picture);

            var scale = StretchHelper.GetStretchRect(new System.Windows.Size(destWidth, destHeight),
                new System.Windows.Rect(orignalSize), Stretch.Uniform);

            // Half the surplus goes to each side, keeping the centre: a 400×300 original with a
            // 400×200 result loses 50 at top and bottom, none at the sides.
            double offsetY = (orignalSize.Height - scale.Height) / 2;
            double offsetX = (orignalSize.Width - scale.Width) / 2;

            var picFormat = picture.PictureFormat;

            picFormat.CropLeft = (float)offsetX;
            picFormat.CropRight = (float)offsetX;
            picFormat.CropTop = (float)offsetY;
            picFormat.CropBottom = (float)offsetY;

            // Releases the COM wrapper for the PictureFormat fetched above without waiting for
            // garbage collection.
            Marshal.ReleaseComObject(picFormat);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static System.Windows.Size CropPictureToNewSizeNonUniform(Shape picture)
        {
            var originalPos = PositionHelper.GetRect(picture);
            var originalAspectRatio = picture.LockAspectRatio;

            picture.LockAspectRatio = MsoTriState.msoFalse;

            var picFormat = picture.PictureFormat;

            // Crops are cleared so the whole image is measured, and they are left cleared on
            // return.
            picFormat.CropLeft = 0.0f;
            picFormat.CropTop = 0.0f;
            picFormat.CropRight = 0.0f;
            picFormat.CropBottom = 0.0f;

            // Factor 1 relative to original size sets the picture to its source dimensions, which
            // are then read back.
            picture.ScaleHeight(1, MsoTriState.msoTrue, MsoScaleFrom.msoScaleFromTopLeft);
            picture.ScaleWidth(1, MsoTriState.msoTrue, MsoScaleFrom.msoScaleFromTopLeft);

            picture.LockAspectRatio = MsoTriState.msoTrue;

            var originalWidth = picture.Width;
            var originalHeight = picture.Height;

            Marshal.ReleaseComObject(picFormat);

            PositionHelper.RestoreRect(picture, originalPos);
            picture.LockAspectRatio = originalAspectRatio;

            return new System.Windows.Size(originalWidth, originalHeight);

        }
        [MethodImpl(MethodImplOptions.NoInlining)]

        public static void CropFilledPictureToFilledSize(Shape shape, int srcWidth, int srcHeight)
        {
            var width = shape.Width;
            var height = shape.Height;

            float newScale;
            // Scaling by the tighter side makes the picture cover the shape: a 200×100 shape with
            // a 400×400 source compares 2 > 1, takes 0.5 and gets 200×200, overflowing vertically.
            if ((width / height) > ((float)srcWidth / srcHeight))
            {
                newScale = width / srcWidth;
            }
            else
            {
                newScale = height / srcHeight;
            }
            var actualHeight = srcHeight * newScale;
            var alctualWidth = srcWidth * newScale;

            // Picture offsets are measured from the shape centre in points, so a centred picture has none.
            shape.PictureFormat.Crop.PictureOffsetX = 0f;
            shape.PictureFormat.Crop.PictureOffsetY = 0f;
            shape.PictureFormat.Crop.PictureWidth = alctualWidth;
            shape.PictureFormat.Crop.PictureHeight = actualHeight;
        }
    }
}
