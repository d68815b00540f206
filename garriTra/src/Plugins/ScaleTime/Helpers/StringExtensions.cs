using System.Globalization;

namespace garriTra.Plugins.ScaleTime.Helpers
{
    public static class StringExtensions
    {
        /// <summary>
        /// Reads a number such as PowerPoint's version "16.0"; text that is no number gives null.
        /// </summary>
        public static float? ToNullableFloat(this string value)
        {
            return float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var result)
                ? result
                : null;
        }
    }
}
