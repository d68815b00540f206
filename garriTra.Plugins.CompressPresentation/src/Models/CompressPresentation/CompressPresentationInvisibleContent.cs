/*
 * Removes shapes whose Visible is msoFalse. Count is inherited, so each hidden shape counts 1.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Plugins.CompressPresentation.Properties;

namespace garriTra.Plugins.CompressPresentation.Models.CompressPresentation
{
    public class CompressPresentationInvisibleContent : CompressPresentationBase
    {
        public override CompressPresentationPart Type { get; } = CompressPresentationPart.InvisibleContent;

        public override string CountStringFormat { get; } = Resources.CompressPresentation_InvisibleContentCount;

        internal override void Clean<T>(T element)
        {
            if (!IsMatch(element))
            {
                return;
            }
            DeleteObject((Shape)(object)element);
        }

        public override bool IsMatch<T>(T element)
        {
            // The as cast yields null for a non-Shape, and null compared with msoFalse is false,
            // so only hidden shapes match.
            return (element as Shape)?.Visible == MsoTriState.msoFalse;
        }
    }
}
