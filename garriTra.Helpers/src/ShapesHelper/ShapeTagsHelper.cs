/*
 * Extension methods for reading, writing and deleting name/value tags on PowerPoint shapes, and
 * for filtering a ShapeRange by tag. Single-tag calls go through shape.Tags by name. GetTags
 * instead walks the collection by index and releases it when done.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Helpers.ShapesHelper
{
    public static class ShapeTagsHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HasTag(this Shape shape, string tagName, string tagValue = null)
        {
            var value = shape.Tags[tagName];

            // When tagValue is given, the match is exact and case-sensitive. Otherwise any
            // non-empty value counts as present, so a tag whose value is an empty string reads as
            // absent.
            return tagValue != null ? value == tagValue : !string.IsNullOrEmpty(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetTag(this Shape shape, string tagName, string defaultString = "")
        {
            return shape.Tags[tagName];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string, string> GetTags(this Shape shape, string defaultString = "")
        {
            var dictionary = new Dictionary<string, string>();

            var tags = shape.Tags;

            // The Tags collection is 1-based, so index i maps to Name(i + 1) and Value(i + 1).
            // Dictionary.Add throws if a name appears twice.
            for (var i = 0; i < tags.Count; i++)
            {
                dictionary.Add(tags.Name(i + 1), tags.Value(i + 1));
            }

            // The Tags object fetched above is released here before the dictionary is returned.
            Marshal.ReleaseComObject(tags);

            return dictionary;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetTags(this Shape shape, Dictionary<string, string> tags)
        {
            if (tags == null)
            {
                return;
            }

            // A null dictionary has already returned above, and the entries are added in the
            // dictionary's enumeration order.
            foreach (var tag in tags)
            {
                shape.Tags.Add(tag.Key, tag.Value);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetTag(this Shape shape, string tagName, string tagValue)
        {
            shape.Tags.Add(tagName, tagValue);
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DeleteTag(this Shape shape, string tagName)
        {
            shape.Tags.Delete(tagName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<Shape> GetTagedShapes(this ShapeRange shapeRange, string tagName, string tagValue = null)
        {
            // Filtering is lazy: each shape is tested with HasTag's rules only when the result is
            // enumerated.
            return shapeRange.Cast<Shape>().Where(shape => shape.HasTag(tagName, tagValue));
        }

    }
}
