/*
 * Describes a tree node with a size and an expand flag, linked through Parent and Children, that
 * can be sorted and located in a PowerPoint DocumentWindow.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.FileAnalytics.Models
{
    public interface IOpenXmlPartSize
    {
        int Id { get; }
        string Name { get; }

        long Size { get; }

         bool IsExpanded { get; set; }

        IOpenXmlPartSize Parent { get; }

        /// <summary>
        /// ObservableCollection raises change notifications when children are added, removed or
        /// reordered.
        /// </summary>
        ObservableCollection<IOpenXmlPartSize> Children { get; }

        void GoToPosition(DocumentWindow window);

        void Sort(System.Collections.IComparer comparison);
    }
}
