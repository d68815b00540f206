/*
 * Puts image files into PowerPoint shapes and sizes the picture inside its shape. InsertPicture
 * and ReplacePicture get a rect at the image's aspect ratio from StretchHelper and use it for the
 * shape bounds or for the picture-fill crop. The crop helpers crop equal margins from opposite
 * sides so the picture matches a wanted aspect ratio. To do this they first learn the picture's
 * native size from GetOriginalPictureSize, which changes the shape for a moment and then puts its
 * rect back. GetCropPictureRect and RestoreCropPictureRect save and reapply a picture-fill crop as
 * a Rect.
 */
using System.Windows;
using System.Windows.Media;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using BitmapImageHelper = garriTra.Helpers.ImageHelper.BitmapImageHelper;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;
using System;
using Stretch = garriTra.Helpers.ImageHelper.Stretch;
using garriTra.Helpers.ComHelper;
using garriTra.Helpers.SlideHelper;
using garriTra.Helpers.ImageHelper;
using garriTra.Helpers.SelectionHelper;
using MvvmCross;
using MvvmCross.Logging;


namespace garriTra.Helpers.ShapesHelper
{
    public static class PictureHelper
    {
        public static Microsoft.Office.Interop.PowerPoint.Shape InsertPicture(object slide, string filePath)
        {
            var slideSize = SlideSizeHelper.GetSlideSize(slide);
            var pageWidth = slideSize.Width;
            var pageHeight = slideSize.Height;

            // get slide shapes
            Microsoft.Office.Interop.PowerPoint.Shapes slideShapes = slide.InvokeGetProperty<Microsoft.Office.Interop.PowerPoint.Shapes>("Shapes", true);

            var imgSize = BitmapImageHelper.GetImageSizeFromFilePath(filePath);
            // The rect keeps the image's aspect ratio and covers the whole slide, so parts of it
            // may lie beyond the slide edges.
            var rect = StretchHelper.GetStretchRect(imgSize, new Rect(0, 0, pageWidth, pageHeight), Stretch.UniformToFill);
            Microsoft.Office.Interop.PowerPoint.Shape pic =
                slideShapes.AddShape(MsoAutoShapeType.msoShapeRectangle,
                    (float)rect.Left,
                    (float)rect.Top,
                    (float)rect.Width,
                    (float)rect.Height);

            // The preset style is applied first; hiding the line afterwards keeps the preset from
            // putting an outline back.
            pic.ShapeStyle = MsoShapeStyleIndex.msoShapeStylePreset1;
            pic.Line.Visible = MsoTriState.msoFalse;
            pic.Fill.UserPicture(filePath);
            pic.Fill.RotateWithObject = MsoTriState.msoTrue;
            pic.LockAspectRatio = MsoTriState.msoTrue;

            return pic;
        }

        public static void ReplacePicture(this Microsoft.Office.Interop.PowerPoint.Selection selection, string filePath)
        {
            var shapeRange = selection.GetSelectedShapeRange();
            if (shapeRange == null)
            {
                return;
            }

            // Group members are collected in place of the group, so each member gets its own
            // picture fill and crop.
            var shapes = shapeRange.OfType<Microsoft.Office.Interop.PowerPoint.Shape>().SelectMany(shape =>
            {
                return shape.Type == MsoShapeType.msoGroup
                ? shape.GroupItems.OfType<Microsoft.Office.Interop.PowerPoint.Shape>()
                : new List<Microsoft.Office.Interop.PowerPoint.Shape>
                {
                    shape
                };
            }).ToList();
            var imgSize = BitmapImageHelper.GetImageSizeFromFilePath(filePath);

            foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in shapes)
            {
                // Lines have no fill area to hold a picture.
                if (shape.Type == MsoShapeType.msoLine)
                {
                    continue;
                }
                var originalHeight = shape.Height;
                var originalWidth = shape.Width;
                var shapeSize = new Rect(0, 0, originalWidth, originalHeight);
                // The fill rect covers the whole shape at the image's aspect ratio; the offsets
                // below are measured in points from the shape's centre, like the width and
                // height.
                var rect = StretchHelper.GetStretchRect(imgSize, shapeSize, Stretch.UniformToFill);
                shape.Fill.UserPicture(filePath);

                try
                {
                    // For a 100×50 shape and a square image, a rect of (0,-25,100,100) gives X = 0
                    // + 0/2 = 0 and Y = -25 + 50/2 = 0, which centres the picture.
                    shape.PictureFormat.Crop.PictureOffsetX = (float)(rect.Left + (rect.Width - originalWidth) / 2);
                    shape.PictureFormat.Crop.PictureOffsetY = (float)(rect.Top + (rect.Height - originalHeight) / 2);
                    shape.PictureFormat.Crop.PictureWidth = (float)rect.Width;
                    shape.PictureFormat.Crop.PictureHeight = (float)rect.Height;

                }
                catch (Exception ex)
                {
                    // A failed crop is logged and the loop goes on; the shape keeps the fill it
                    // already got, left uncropped.
                    Mvx.IoCProvider.Resolve<IMvxLog>().Error(ex, "fail to crop picture when replacing");
                }
            }
        }

        public static Rect GetCropPictureRect(this Microsoft.Office.Interop.PowerPoint.Shape shape)
        {
            var crop = shape.PictureFormat.Crop;
            // The values come back in the same Rect layout that RestoreCropPictureRect reads, so
            // the two can save and restore a crop.
            return new Rect(crop.PictureOffsetX, crop.PictureOffsetY, crop.PictureWidth, crop.PictureHeight);
        }

        public static void RestoreCropPictureRect(this Microsoft.Office.Interop.PowerPoint.Shape shape, Rect rect)
        {
            var crop = shape.PictureFormat.Crop;
            crop.PictureHeight = (float)rect.Height;
            crop.PictureWidth = (float)rect.Width;
            crop.PictureOffsetX = (float)rect.Left;
            crop.PictureOffsetY = (float)rect.Top;
        }

        public static void CropShapePictureToSize(Microsoft.Office.Interop.PowerPoint.Shape picture, float destWidth, float destHeight)
        {
            // The shape's current rect is kept so its position can be put back with the new size
            // after cropping.
            var rect = picture.GetRect();
            // The aspect lock is released so the restored rect can set width and height
            // separately, and it is locked again afterwards.
            picture.LockAspectRatio = MsoTriState.msoFalse;
            rect.Width = destWidth;
            rect.Height = destHeight;

            CropShapePictureToFilledSize(picture, destWidth, destHeight);

            picture.RestoreRect(rect);
            picture.LockAspectRatio = MsoTriState.msoTrue;

        }

        /// <summary>
        /// Crop picture to dest size with filled, just crop the fixed rect
        /// </summary>
        /// <param name="picture"></param>
        /// <param name="destWidth"></param>
        /// <param name="destHeight"></param>
        public static void CropShapePictureToFilledSize(Microsoft.Office.Interop.PowerPoint.Shape picture, float destWidth, float destHeight)
        {
            var pictureSize = GetOriginalPictureSize(picture);
            // For a 400×300 native picture and a 100×100 target, fitting 100×100 into 400×300
            // gives 300×300. That leaves cropWidth (400-300)/2 = 50 on each side and cropHeight 0.
            var stretchRect = StretchHelper.GetStretchRect(new Size(destWidth, destHeight), new Rect(pictureSize), Stretch.Uniform);
            var cropHeight = (pictureSize.Height - stretchRect.Height) / 2;
            var cropWidth = (pictureSize.Width - stretchRect.Width) / 2;
            var crop = picture.PictureFormat;
            crop.CropLeft = (float)cropWidth;
            crop.CropRight = (float)cropWidth;
            crop.CropTop = (float)cropHeight;
            crop.CropBottom = (float)cropHeight;
            Marshal.ReleaseComObject(crop);
        }

        /// <summary>
        /// Clearing every crop and scaling to 100% of the original size makes Width and Height
        /// report the picture's native size. The crop is not put back afterwards, which is why the
        /// caller then sets all four crop sides.
        /// </summary>
        private static Size GetOriginalPictureSize(Microsoft.Office.Interop.PowerPoint.Shape picture)
        {
            var originalRect = picture.GetRect();
            var origLockAspectRatio = picture.LockAspectRatio;
            picture.LockAspectRatio = MsoTriState.msoFalse;
            var crop = picture.PictureFormat;
            crop.CropLeft = 0;
            crop.CropTop = 0;
            crop.CropRight = 0;
            crop.CropBottom = 0;
            picture.ScaleHeight(1.0f, MsoTriState.msoTrue, MsoScaleFrom.msoScaleFromTopLeft);
            picture.ScaleWidth(1.0f, MsoTriState.msoTrue, MsoScaleFrom.msoScaleFromTopLeft);
            picture.LockAspectRatio = MsoTriState.msoTrue;
            var pictureWidth = picture.Width;
            var pictureHeight = picture.Height;

            Marshal.ReleaseComObject(crop);
            picture.RestoreRect(originalRect);
            picture.LockAspectRatio = origLockAspectRatio;

            return new Size(pictureWidth, pictureHeight);
        }

        /// <summary>
        /// 先 crop 成要求的比例
        /// 再进行缩小
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="srcWidth"></param>
        /// <param name="srcHeight"></param>
        public static void CropFilledPictureToFilledSize(Microsoft.Office.Interop.PowerPoint.Shape shape, int srcWidth, int srcHeight)
        {
            var width = shape.Width;
            var height = shape.Height;
            float scale;
            // The scale is taken from the side where the shape is relatively larger, so the
            // picture covers the shape. For a 200×100 shape and a 400×400 source, 2 > 1 gives
            // scale 0.5 and a 200×200 picture.
            if (width / height > (float)srcWidth / srcHeight)
            {
                scale = width / srcWidth;
            }
            else
            {
                scale = height / srcHeight;
            }
            var originHeight = srcHeight * scale;
            var originWidth = srcWidth * scale;
            // Picture offsets are measured from the shape centre in points, so a centred picture has none.
            shape.PictureFormat.Crop.PictureOffsetX = 0f;
            shape.PictureFormat.Crop.PictureOffsetY = 0f;
            shape.PictureFormat.Crop.PictureWidth = originWidth;
            shape.PictureFormat.Crop.PictureHeight = originHeight;
        }
    }
}
