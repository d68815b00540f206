/*
 * Extension methods read and write PowerPoint tags, the name/value strings stored on shapes and
 * slides. A filter yields the shapes of a range that carry a given tag.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Helpers.ShapesHelper
{
    public static class TagsHelper
    {
        public static bool HasTag([NotNull] this Shape shape, [NotNull] string tagName, [CanBeNull] string tagValue = null)
        {
            var value = shape.Tags[tagName];
            // With a value given, the match is exact and case-sensitive; without one, any
            // non-empty value counts as present.
            if (tagValue != null)
            {
                return value == tagValue;
            }

            return !string.IsNullOrEmpty(value);
        }

        [NotNull]
        public static string GetTag([NotNull] this Shape shape, [NotNull] [InstantHandle] string tagName, [NotNull] [InstantHandle] string defaultString = "")
        {
            return shape.Tags[tagName];
        }

        public static Dictionary<string, string> GetTags(this Shape shape, string defaultString = "")
        {
            var dictionary = new Dictionary<string, string>();
            var tags = shape.Tags;
            // The COM Tags collection is 1-based, hence Name(i + 1) and Value(i + 1) for i from 0
            // to Count − 1.
            for (var i = 0; i < tags.Count; i++)
            {
                dictionary.Add(tags.Name(i + 1), tags.Value(i + 1));
            }

            // Releasing the Tags wrapper frees that COM reference right away; the shape itself is
            // not released.
            System.Runtime.InteropServices.Marshal.ReleaseComObject(tags);

            return dictionary;
        }

        public static void SetTags(this Shape shape, [CanBeNull] Dictionary<string, string> tags)
        {
            // A null dictionary is a no-op; otherwise each pair goes through Tags.Add in the
            // dictionary's enumeration order.
            if (tags == null)
            {
                return;
            }

            foreach (var valuePair in tags)
            {
                shape.Tags.Add(valuePair.Key, valuePair.Value);
            }
        }

        public static void SetTag(this Shape shape, string tagName, string tagValue)
        {
            shape.Tags.Add(tagName, tagValue);
        }

        public static void DeleteTag(this Shape shape, string tagName)
        {
            shape.Tags.Delete(tagName);
        }

        /// <summary>
        /// 如果减少性能压力，可以考虑先使用 ApplyFunctionToShape，然后再调用 GetShapesWithTag
        /// </summary>
        /// <param name="shapeRange"></param>
        /// <param name="tagName"></param>
        /// <param name="tagValue"></param>
        /// <returns></returns>
        public static IEnumerable<Shape> GetShapesWithTag([NotNull] this ShapeRange shapeRange, [NotNull] string tagName, [CanBeNull] string tagValue = null)
        {
            // The sequence is lazy: tags are read through COM only as it is enumerated, and again
            // on every enumeration.
            return shapeRange.OfType<Shape>().Where(shape => shape.HasTag(tagName, tagValue));
        }

        public static string GetTag([NotNull] this Slide slide, [NotNull] string tagName)
        {
            return slide.Tags[tagName];
        }

        public static void SetTag([NotNull] this Slide slide, [NotNull] string tagName, [NotNull] string tagValue)
        {
            slide.Tags.Add(tagName, tagValue);
        }
    }
}
