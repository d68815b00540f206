/*
 * A tree node with a kind, id, name and size, where Parent and the observable Children link the
 * levels and IsExpanded is settable; Sort takes a non-generic IComparer and GoToPosition acts on a
 * PowerPoint DocumentWindow.
 */
using Microsoft.Office.Interop.PowerPoint;
using System.Collections;
using System.Collections.ObjectModel;

namespace garriTra.Plugins.FileAnalytics.Models
{
    public interface IOpenXmlPartSize
    {
        IOpenXmlPartSize Parent { get; }

        OpenXmlPartKind Kind { get; }

        int Id { get; }

        string Name { get; }

        double Size { get; }

        bool IsExpanded { get; set; }

        ObservableCollection<IOpenXmlPartSize> Children { get; set; }


        void GoToPosition(DocumentWindow window);

        void Sort(IComparer comparison);
    }
}
