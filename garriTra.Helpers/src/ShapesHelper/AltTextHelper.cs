/*
 * Extension methods that read, write and clear a PowerPoint shape's alternative text and title,
 * where clearing means writing an empty string. A null shape is ignored by the setters and
 * clearers, and makes the getters return null rather than throw.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Helpers.ShapesHelper
{
    public static class AltTextHelper
    {
        public static void SetAlternativeText(this Shape shape, string text)
        {
            if (shape != null)
            {
                shape.AlternativeText = text;
            }
        }

        public static string GetAlternativeText(this Shape shape)
        {
            if (shape == null)
            {
                return null;
            }

            return shape.AlternativeText;
        }

        public static void DeleteAlternativeText(this Shape shape)
        {
            if (shape != null)
            {
                SetAlternativeText(shape, string.Empty);
            }
        }

        public static void SetTitle(this Shape shape, string text)
        {
            if (shape != null)
            {
                shape.Title = text;
            }
        }

        public static string GetTitle(this Shape shape)
        {
            if (shape == null)
            {
                return null;
            }

            return shape.Title;
        }

        public static void DeleteTitle(this Shape shape)
        {
            // No null check is needed here because SetTitle already ignores a null shape.
            SetTitle(shape, string.Empty);
        }
    }
}
