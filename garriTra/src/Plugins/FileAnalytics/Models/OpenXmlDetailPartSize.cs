/*
 * Leaf node for one size category. Its size is given at construction rather than measured, it has
 * no children, and navigating to it navigates to its parent node.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.FileAnalytics.Models
{
    public class OpenXmlDetailPartSize : OpenXmlPartSize<DocumentFormat.OpenXml.Packaging.OpenXmlPart>
    {
        public OpenXmlDetailPartSize(IOpenXmlPartSize parent, OpenXmlPartKind kind, long size) : base(parent, kind)
        {
            Size = size;
        }

        public override void GoToPosition(DocumentWindow window)
        {
            Parent.GoToPosition(window);
        }

        protected override System.Collections.Generic.IEnumerable<IOpenXmlPartSize> GetChildren(DocumentFormat.OpenXml.Packaging.OpenXmlPart part)
        {
            // Returns null rather than an empty sequence, so callers must not enumerate the
            // result.
            return null;
        }
    }
}
