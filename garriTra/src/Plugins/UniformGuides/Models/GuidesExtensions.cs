namespace garriTra.Plugins.UniformGuides.Models {
    #region Using Directives

using System.Collections.Generic;

using Microsoft.Office.Interop.PowerPoint;

    #endregion

    public static class GuidesExtensions {
        /// <summary>
        /// Deletes every guide of the collection, from the last one back.
        /// </summary>
        public static void ClearGuides(this Guides guides) {
            for (var i = guides.Count; i >= 1; i--) {
                guides[i].Delete();
            }
        }

        public static void ClearGuides(this IEnumerable<Guides> guidesList) {
            foreach (var guides in guidesList) {
                guides.ClearGuides();
            }
        }
    }
}
