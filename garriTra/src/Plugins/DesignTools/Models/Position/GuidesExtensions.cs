using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools.Models.Position
{
    /// <summary>
    /// Clears and fills a guide collection for the fixed guides of the position tool.
    /// </summary>
    public static class GuidesExtensions
    {
        /// <summary>
        /// Deletes every guide; the collection is 1-based, so removal runs from the last index down.
        /// </summary>
        public static void Clear(this Guides guides)
        {
            for (var i = guides.Count; i > 0; i--)
            {
                guides[i].Delete();
            }
        }

        /// <summary>
        /// Adds one guide per (orientation, position in points) pair, in list order.
        /// </summary>
        public static void Init(this Guides guides, IEnumerable<Tuple<PpGuideOrientation, double>> settings)
        {
            foreach (var setting in settings)
            {
                guides.Add(setting.Item1, (float)setting.Item2);
            }
        }
    }
}
