/*
 * Makes a preview image of a PowerPoint Shape or ShapeRange by exporting it to a temporary file
 * and loading that file as a BitmapImage. Both public extension methods pass their object to one
 * private routine, so one code path serves both types. Any failure yields null instead of an
 * exception.
 */
using garriTra.Helpers.ComHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.ImageHelper;
using JetBrains.Annotations;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Windows.Media.Imaging;

namespace garriTra.Plugins.AddRemoveWatermark.Helpers
{
    public static class ShapeThumbnailHelper
    {
        [CanBeNull]
        public static BitmapImage GetShapeThumbnail(this Shape shape,
            PpShapeFormat ppShapeFormat = PpShapeFormat.ppShapeFormatPNG)
        {
            return GetThumbnail(shape, ppShapeFormat);
        }

        [CanBeNull]
        public static BitmapImage GetShapeThumbnail(this ShapeRange shapeRange, PpShapeFormat ppShapeFormat = PpShapeFormat.ppShapeFormatPNG)
        {
            return GetThumbnail(shapeRange, ppShapeFormat);
        }

        [CanBeNull]
        private static BitmapImage GetThumbnail(object o, PpShapeFormat t = PpShapeFormat.ppShapeFormatPNG)
        {
            var path = string.Empty;
            try
            {
                path = FileHelper.GenerateRandomFilePath();
                // Export is called by name through InvokeHelper so the same call works for either
                // object type; the arguments are the target path and the image format.
                InvokeHelper.InvokeMethod(o, nameof(Shape.Export), new object[] {path, t});

                return BitmapImageHelper.BitmapImageFromFile(path);
            }
            catch (Exception)
            {
                // ignored
            }
            finally
            {
                // This runs after the image is loaded or after a failed export, so the temporary
                // file does not outlive the call.
                FileHelper.DeleteFile(path);
            }

            // Reached only when an exception in the try block was swallowed.
            return null;
        }
    }
}
