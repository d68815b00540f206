/*
 * Turns hex color text into System.Drawing colors. GetColors parses a comma-separated list on
 * demand, and the static constructor builds a fixed six-color palette once and caches its count.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using garriTra.Models.OfficeColor;

namespace garriTra.Plugins.Libraries.Helpers
{
    public class ColorLibraryHelper
    {
        public static readonly List<Color> OldColors;
        public static readonly int ColorsCount;

        public static async Task<List<Color>> GetColors(string thumbnail)
        {
            // Pieces are not trimmed before parsing. Task.FromResult wraps an already computed
            // list, so awaiting it adds no real asynchrony.
            return await Task.FromResult(thumbnail.Split(',').Select(ColorTranslator.FromHtml).ToList());
        }
        #region Static Constructor

        static ColorLibraryHelper()
        {
            OldColors = new string[] {"#BB3649", "#6A878F", "#31788E", "#D6C88B", "#D66E49", "#649EB2"}.Select(
                ColorTranslator.FromHtml).ToList();
            ColorsCount = OldColors.Count;
        }

        #endregion
    }
}
