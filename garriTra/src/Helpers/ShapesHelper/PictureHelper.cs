/*
 * Inserts, replaces and crops pictures on PowerPoint slides through the Office interop object
 * model. The insert methods first shrink the requested box to the image's aspect ratio with
 * GetCoverRect, then add either a picture or an autoshape filled with the picture. Replacement
 * works in one of two ways: it swaps a whole picture shape and carries over its formatting,
 * rotation, bounds and stacking order, or it refills shapes and sets crop offsets so the image
 * covers them. CenterPictureInBox depends on GetPictureSize, which briefly clears cropping and
 * scaling to read the picture's native size.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using Microsoft.Extensions.Logging;
using MvvmCross;
using garriTra.Helpers;
using garriTra.Helpers.ComHelper;
using Vanara.Extensions.Reflection;

namespace garriTra.Helpers.ShapesHelper
{
    public static class PictureHelper
    {
        /// <summary>
        /// 在指定的幻灯片中插入图片
        /// </summary>
        public static Shape InsertPicture(object slide, string filePath, float left, float top, float width,
            float height)
        {
            // The slide is typed as object, so its Shapes collection is read by reflection through
            // the property name.
            Shapes shapes = slide.GetPropertyValue<Shapes>("Shapes");
            // Uniform stretch shrinks the requested box to the image's aspect ratio, so the
            // inserted picture is not distorted.
            Rect bounds = filePath.GetImageSize().GetCoverRect(new Rect((double)left, (double)top, (double)width, (double)height),
                ImageHelper.Stretch.Uniform);
            // LinkToFile is false and SaveWithDocument is true, so the image is embedded rather
            // than linked.
            return shapes.AddPicture(filePath, MsoTriState.msoFalse, MsoTriState.msoTrue, (float)bounds.Left,
                (float)bounds.Top, (float)bounds.Width, (float)bounds.Height);
        }

        /// <summary>
        /// 在指定的幻灯片中插入带有填充图片的形状
        /// </summary>
        public static Shape InsertPictureWithFill(object slide, string  filePath, MsoAutoShapeType autoShapeType,
            float left, float top, float width, float height)
        {
            Shapes shapes = slide.GetPropertyValue<Shapes>("Shapes");
            Rect bounds = filePath.GetImageSize().GetCoverRect(new Rect(left, top, width, height),
                ImageHelper.Stretch.Uniform);
            // The autoshape takes the fitted bounds, so the picture fill keeps the image's
            // proportions.
            Shape shape = shapes.AddShape(autoShapeType, (float)bounds.Left, (float)bounds.Top, (float)bounds.Width,
                (float)bounds.Height);
            shape.ShapeStyle = MsoShapeStyleIndex.msoShapeStylePreset1;
            shape.Line.Visible = MsoTriState.msoFalse;
            shape.Fill.UserPicture(filePath);
            shape.Fill.Visible = MsoTriState.msoTrue;
            // Locking the aspect ratio keeps later user resizes from stretching the filled image.
            shape.LockAspectRatio = MsoTriState.msoTrue;
            return shape;
        }

        /// <summary>
        /// 替换形状中的图片
        /// </summary>
        public static Shape ReplacePicture(this Shape shape, string filePath)
        {
            // PickUp copies the old shape's formatting so Apply can put it on the new picture. It
            // must run before the old shape is deleted.
            shape.PickUp();
            float rotation = shape.Rotation;
            Rect rotatedBounds = shape.GetRotatedBounds();
            int zOrderPosition = shape.ZOrderPosition;
            MsoTriState lockAspectRatio = shape.LockAspectRatio;
            // A width and height of -1 insert the image at its native size at the origin. Its real
            // placement comes later from ResetRotatedBounds.
            Shape newPicture = shape.ParentOf<Shapes>().AddPicture(filePath, MsoTriState.msoFalse, MsoTriState.msoTrue, 0f,
                0f, -1f, -1f);
            // The lock is turned off so that Apply and the bounds reset can set width and height
            // independently. The saved lock state is restored afterwards.
            newPicture.LockAspectRatio = MsoTriState.msoFalse;
            newPicture.Apply();
            shape.Delete();
            newPicture.LockAspectRatio = lockAspectRatio;
            // Rotation is set before the bounds are reset because the saved bounds were measured
            // on the rotated shape.
            newPicture.Rotation = rotation;
            newPicture.ResetRotatedBounds(rotatedBounds);
            // The position was read before the new picture was added, so this moves the picture
            // into the old shape's stacking slot.
            newPicture.ZOrderTo(zOrderPosition);
            return newPicture;
        }

        /// <summary>
        /// 替换形状中的图片，并保持图片的格式
        /// </summary>
        public static void ReplacePictureWithFill(this Selection selection, string filePath)
        {
            ShapeRange range = selection.ToShapeRange(true);
            // When no shape range comes back from the selection, nothing is changed.
            if (range == null)
            {
                return;
            }
            // Groups are replaced by their member shapes, so each member gets the fill rather than
            // the group as a whole.
            List<Shape> list = range.OfType<Shape>().SelectMany<Shape, Shape>(s =>
            {
                if (s.Type != MsoShapeType.msoGroup)
                {
                    return new List<Shape> { s };
                }
                return s.GroupItems.OfType<Shape>();
            }).ToList<Shape>();
            foreach (Shape current in list)
            {
                current.ReplacePictureWithFill(filePath);
            }
        }

        /// <summary>
        /// 替换形状中的图片，并保持图片的格式
        /// </summary>
        public static void ReplacePictureWithFill(this Shape shape, string filePath)
        {
            // Lines have no fill area, so they are skipped without any error.
            if (shape.Type == MsoShapeType.msoLine)
            {
                return;
            }
            float shapeHeight = shape.Height;
            float shapeWidth = shape.Width;
            Rect destRect = new Rect(0.0, 0.0, (double)shapeWidth, (double)shapeHeight);
            // UniformToFill makes the image rect at least as large as the shape on both axes, so
            // the fill leaves no gaps.
            Rect rect = filePath.GetImageSize().GetCoverRect(destRect, ImageHelper.Stretch.UniformToFill);
            shape.Fill.UserPicture(filePath);
            try
            {
                Microsoft.Office.Interop.PowerPoint.PictureFormat pictureFormat = shape.PictureFormat;
                Crop crop = (pictureFormat != null) ? pictureFormat.Crop : null;
                // Without a crop object, the picture fill stays in place with its default
                // placement.
                if (crop == null)
                {
                    return;
                }
                // The picture takes the cover rect's size in points inside the unchanged shape;
                // its offsets are measured in points from the shape's centre.
                shape.PictureFormat.Crop.PictureOffsetX = (float)(rect.Left + (rect.Width - shapeWidth) / 2);
                // Example: for a 200x100 shape, a cover rect of (0,-50,200,200) gives offsets 0 +
                // (200-200)/2 = 0 and -50 + (200-100)/2 = 0, so the image is centred.
                shape.PictureFormat.Crop.PictureOffsetY = (float)(rect.Top + (rect.Height - shapeHeight) / 2);
                shape.PictureFormat.Crop.PictureWidth = (float)rect.Width;
                shape.PictureFormat.Crop.PictureHeight = (float)rect.Height;
            }
            catch (Exception e)
            {
                // The error is logged and then rethrown, so callers still see the failure.
                Mvx.IoCProvider.Resolve<ILogger>().LogError(e, "Exception occured while/when performing operation.", Array.Empty<object>());
                throw;
            }
        }

        /// <summary>
        /// 图片裁剪
        /// </summary>
        /// <param name="shape">裁剪的图片</param>
        public static Rect GetPictureFormatCropRect(this Shape shape)
        {
            Microsoft.Office.Core.Crop crop = shape.PictureFormat.Crop;
            // Reads the crop frame's position and size, in the form RestorePictureFormatCropRect
            // accepts back.
            return new Rect(crop.ShapeLeft, crop.ShapeTop, crop.ShapeWidth, crop.ShapeHeight);
        }

        /// <summary>
        /// 恢复图片裁剪
        /// </summary>
        /// <param name="shape">裁剪的图片</param>
        /// <param name="rect">images Rect Size</param>
        public static void RestorePictureFormatCropRect(this Shape shape, Rect rect)
        {
            Microsoft.Office.Core.Crop crop = shape.PictureFormat.Crop;
            crop.ShapeHeight = (float)rect.Height;
            crop.ShapeWidth = (float)rect.Width;
            crop.ShapeLeft = (float)rect.Left;
            crop.ShapeTop = (float)rect.Top;
        }
        /// <summary>
        /// 裁剪图片到指定大小
        /// </summary>
        public static void CropShapePictureToSize(Shape picture, float destWidth, float destHeight)
        {
            Rect rotatedBounds = picture.GetRotatedBounds();
            // The aspect lock is released so the width and height can be set separately.
            // Afterwards it is always set to locked, whatever its earlier state.
            picture.LockAspectRatio = MsoTriState.msoFalse;
            rotatedBounds.Width = (double)destWidth;
            rotatedBounds.Height = (double)destHeight;
            picture.ResizeTo(destWidth, destHeight);
            // The stored rotated bounds keep their original left and top, so the resized picture
            // stays anchored there.
            picture.ResetRotatedBounds(rotatedBounds);
            picture.LockAspectRatio = MsoTriState.msoTrue;
        }

        /// <summary>
        /// 获取图片的有效大小
        /// </summary>
        internal static Size GetPictureSize(Shape picture)
        {
            Rect rotatedBounds = picture.GetRotatedBounds();
            MsoTriState lockAspectRatio = picture.LockAspectRatio;
            // Cropping and scaling are undone so the measured width and height are the picture's
            // native size in points.
            picture.LockAspectRatio = MsoTriState.msoFalse;
            Microsoft.Office.Interop.PowerPoint.PictureFormat pictureFormat = picture.PictureFormat;
            pictureFormat.CropLeft = 0f;
            pictureFormat.CropTop = 0f;
            pictureFormat.CropRight = 0f;
            pictureFormat.CropBottom = 0f;
            // With the relative-to-original flag, a scale of 1 returns each dimension to the
            // image's original size.
            picture.ScaleHeight(1f, MsoTriState.msoTrue, MsoScaleFrom.msoScaleFromTopLeft);
            picture.ScaleWidth(1f, MsoTriState.msoTrue, MsoScaleFrom.msoScaleFromTopLeft);
            picture.LockAspectRatio = MsoTriState.msoTrue;
            float width = picture.Width;
            float height = picture.Height;
            // CropToFit runs after the crop was cleared, and the stored bounds and lock state are
            // then reapplied.
            pictureFormat.CropToFit();
            picture.ResetRotatedBounds(rotatedBounds);
            picture.LockAspectRatio = lockAspectRatio;
            return new Size((double)width, (double)height);
        }

        /// <summary>
        /// 图片函数crop
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="destWidth">保留图片宽</param>
        /// <param name="destHeight">保留图片高</param>
        internal static void CenterPictureInBox(Shape dest, float destWidth, float destHeight)
        {
            Size pictureActualSize = GetPictureSize(dest);
            // Fits a box of the target aspect ratio inside the native picture size. For example,
            // if a 100x100 target in a 400x300 picture yields a 300x300 rect, then cropX = 50 and
            // cropY = 0.
            Rect rect = new Size(destWidth, destHeight).GetCoverRect(new Rect(pictureActualSize), ImageHelper.Stretch.Uniform);
            double cropY = (pictureActualSize.Height - rect.Height) / 2.0;
            double cropX = (pictureActualSize.Width - rect.Width) / 2.0;
            Microsoft.Office.Interop.PowerPoint.PictureFormat pictureFormat = dest.PictureFormat;
            // Equal crops on opposite sides keep the visible part of the image centred.
            pictureFormat.CropLeft = (float)cropX;
            pictureFormat.CropRight = (float)cropX;
            pictureFormat.CropTop = (float)cropY;
            pictureFormat.CropBottom = (float)cropY;
            pictureFormat.CropToFit();
        }
    }
}
