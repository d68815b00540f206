/*
 * Computes where an image of a given size lands inside a target rectangle for each stretch mode,
 * in the area's coordinates. GetStretchRect picks the scale factor, and the ResizeRect overloads
 * apply it, either centring the result or anchoring it top-left.
 */
using System;
using System.Windows;

namespace garriTra.Helpers.ImageHelper
{
    public static class StretchHelper
    {
        public static Rect GetStretchRect(Size source, Rect area, Stretch stretch)
        {
            double imageWidth = source.Width;
            double imageHeight = source.Height;
            double areaWidth = area.Width;
            double areaHeight = area.Height;

            Rect resultRect;
            // Example: source 200x100 and area 100x100 give aspect ratios 2 and 1, ratioW 0.5 and
            // ratioH 1. A zero size yields infinity or NaN, not an exception.
            var imageAspectRatio = imageWidth / imageHeight;
            var containerAspectRatio = areaWidth / areaHeight;
            var ratioW = areaWidth / imageWidth;
            var ratioH = areaHeight / imageHeight;

            switch (stretch)
            {
                case Stretch.None:
                {
                    // Keeps the original size at (0,0), ignoring the area's position.
                    resultRect = new Rect(source);
                    break;
                }
                case Stretch.Fill:
                {
                    resultRect = area;
                    break;
                }
                case Stretch.Uniform:
                {
                    // Fits inside the area; the example scales by ratioW to 100x50 at top 25.
                    resultRect = ResizeRect(source, area, imageAspectRatio > containerAspectRatio, ratioW, ratioH);
                    break;
                }
                case Stretch.UniformToFill:
                {
                    // The comparison is flipped, so the image covers the area; the example scales
                    // by ratioH to 200x100 at left -50.
                    resultRect = ResizeRect(source, area, imageAspectRatio < containerAspectRatio, ratioW, ratioH);
                    break;
                }
                case Stretch.UniformToWidth:
                {
                    resultRect = ResizeRect(source, area, ratioW);
                    break;
                }
                case Stretch.UniformToHeight:
                {
                    resultRect = ResizeRect(source, area, ratioH);
                    break;
                }
                case Stretch.UniformToRect:
                {
                    // First covers the area with a square, so area 100x50 gives 100x100 at top
                    // -25. The image is then fitted into that square.
                    var fillRect = GetStretchRect(new Size(1.0, 1.0), area, Stretch.UniformToFill);
                    resultRect = GetStretchRect(source, fillRect, Stretch.Uniform);
                    break;
                }
                default:
                    throw new ArgumentOutOfRangeException(nameof(stretch), stretch, null);
            }

            return resultRect;
        }

        private static Rect ResizeRect(Size source, Rect area, bool uniformToFill, double ratioW, double ratioH)
        {
            // True selects ratioW. A negative offset means the result overhangs the area.
            var ratio = uniformToFill ? ratioW : ratioH;
            var width = source.Width * ratio;
            var height = source.Height * ratio;

            var left = area.Left + (area.Width - width) / 2;
            var top = area.Top + (area.Height - height) / 2;

            return new Rect(left, top, width, height);
        }

        /// <summary>
        /// Anchored top-left, so the other dimension may overflow the area.
        /// </summary>
        private static Rect ResizeRect(Size source, Rect area, double ratio)
        {
            var width = source.Width * ratio;
            var height = source.Height * ratio;

            return new Rect(area.Left, area.Top, width, height);
        }
    }
}
