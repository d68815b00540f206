/*
 * Exposes the active PowerPoint presentation and document window to feature code.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Themes.Extensions.Models
{
    public interface IMetroFuncModel
    {
        Presentation ActivePresentation { get; }

        DocumentWindow ActiveWindow { get; }
    }
}
