/*
 * Extension methods that read, write and clear a PowerPoint shape's alternative text and title
 * through its interop properties. The getters and setters tolerate a null shape, returning null or
 * doing nothing, while the delete methods do not check for null.
 */
using System;

namespace garriTra.Helpers.ShapesHelper;

public static class AltTextHelper
{
    public static void SetAlternativeText(this Microsoft.Office.Interop.PowerPoint.Shape shape, string text)
    {
        // Text is validated before the shape, so null text throws even for a null shape; SetTitle
        // accepts null text.
        if (text is null)
            throw new ArgumentNullException(nameof(text));

        if (shape is null)
            return;

        shape.AlternativeText = text;
    }

    public static string GetAlternativeText(this Microsoft.Office.Interop.PowerPoint.Shape shape)
    {
        return shape?.AlternativeText;
    }

    public static void DeleteAlternativeText(this Microsoft.Office.Interop.PowerPoint.Shape shape)
    {
        shape.AlternativeText = string.Empty;
    }

    public static void SetTitle(this Microsoft.Office.Interop.PowerPoint.Shape shape, string text)
    {
        if (shape is null)
            return;
        
        shape.Title = text;
    }

    public static string GetTitle(this Microsoft.Office.Interop.PowerPoint.Shape shape)
    {
        return shape?.Title;
    }

    public static void DeleteTitle(this Microsoft.Office.Interop.PowerPoint.Shape shape)
    {
        shape.Title = string.Empty;
    }
}
