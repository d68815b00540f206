namespace garriTra.Controls
{
    internal static class Constants
    {
        /// <summary>
        /// A typed slide list: numbers and spans separated by commas, e.g. "1,3-5"; a trailing
        /// comma is allowed.
        /// </summary>
        public const string SLIDE_RANGE_ARRAY_PATTERN = @"^\d+(-\d+)?(,\d+(-\d+)?)*,?$";

        /// <summary>
        /// One span of a slide list, e.g. "3-5".
        /// </summary>
        public const string SLIDE_RANGE_SPLIT_PATTERN = @"\d+-\d+";
    }
}
