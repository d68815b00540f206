/*
 * Works out where an image of a given size lands inside a target rectangle for each Stretch mode.
 * The public method computes the aspect ratios and per-axis scale factors once. It then passes one
 * factor to a private builder that either scales uniformly and centres the result in the area, or
 * scales and pins it to the area's top-left corner.
 */
using Core.Models;

using System;
using System.Windows;

namespace garriTra.Helpers.ImageHelper
{
    public static class StretchHelper
    {
        /// <summary>
        /// Calculate stretch rectangle.
        /// </summary>
        /// <param name="source">The source size.</param>
        /// <param name="area">The area size.</param>
        /// <param name="stretch">The stretch mode.</param>
        /// <returns>The stretch rect.</returns>
        public static Rect GetStretchRect(Size source, Rect area, Stretch stretch)
        {
            var destX = source.Width;
            var destY = source.Height;
            var areaX = area.Width;
            var areaY = area.Height;

            Rect result;

            // This is plain double division, so a zero width or height yields Infinity or NaN
            // instead of throwing, and those values flow into the returned Rect.
            var sourRatio = destX / destY;
            var areaRation = areaX / areaY;
            var widthPercent = areaX / destX;
            var heightPercent = areaY / destY;

            switch (stretch)
            {
                case Stretch.None:
                    // Keeps the source size but places it at 0,0, ignoring the area's position.
                    result = new Rect(source);
                    break;
                case Stretch.Fill:

                    result = area;
                    break;
                case Stretch.Uniform:

                    // Takes the smaller factor so the whole source fits. A 200x100 source in a
                    // 100x100 area has a ratio of 2, which is more than 1, so it scales by 0.5 to
                    // 100x50 at y = 25.
                    result = GetStretchRect(
                        source,
                        area,
                        sourRatio > areaRation,
                        widthPercent,
                        heightPercent);

                    break;
                case Stretch.UniformToFill:

                    // The comparison is inverted so the larger factor is used and the area is
                    // covered. The same 200x100 source scales by 1 and sits at x = -50,
                    // overflowing both sides.
                    result = GetStretchRect(
                        source,
                        area,
                        sourRatio < areaRation,
                        widthPercent,
                        heightPercent);

                    break;
                case Stretch.UniformToWidth:
                    result = GetStretchRectToWidth(
                        source,
                        area,
                        widthPercent);
                    break;
                case Stretch.UniformToHeight:
                    // Scales by the height factor but, like the width case, anchors at the
                    // top-left without centring.
                    result = GetStretchRectToWidth(
                        source,
                        area,
                        heightPercent);
                    break;
                case Stretch.UniformToRect:
                    // Filling a 1x1 square gives the smallest centred square covering the area, so
                    // a 200x100 area gives 200x200 at y = -50. The source is then fitted uniformly
                    // inside that square.
                    var rect = GetStretchRect(new Size(1, 1), area, Stretch.UniformToFill);
                    result = GetStretchRect(source, rect, Stretch.Uniform);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(stretch), stretch, null);
            }

            return result;
        }

        private static Rect GetStretchRect(
            Size source,
            Rect area,
            bool widthFirst,
            double widthPercent,
            double heightPercent)
        {
            var multiple = widthFirst ? widthPercent : heightPercent;

            var percentWidth = source.Width * multiple;
            var percentHeight = source.Height * multiple;

            // A negative offset means the scaled image is larger than the area on that axis and
            // spills evenly past both edges.
            var x = area.Left + (area.Width - percentWidth) / 2;
            var y = area.Top + (area.Height - percentHeight) / 2;

            var result = new Rect(x, y, percentWidth, percentHeight);

            return result;
        }

        private static Rect GetStretchRectToWidth(
            Size source,
            Rect area,
            double widthPercent)
        {
            var percentWidth = source.Width * widthPercent;
            var percentHeight = source.Height * widthPercent;

            return new Rect(
                area.Left,
                area.Top,
                percentWidth,
                percentHeight);
        }
    }
}
