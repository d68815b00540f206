/*
 * Declares the contract for a node in a tree of sized parts, linking each node to its parent and
 * its observable children, with expansion state, sorting and navigation within a PowerPoint
 * document window.
 */
using Microsoft.Office.Interop.PowerPoint;
using System.Collections;
using System.Collections.Generic;

namespace garriTra.Plugins.FileSizeAnalysis.Models
{
    public interface IOpenXmlPartSize
    {
        int Id
        {
            get;
        }

        string Name
        {
            get;
        }

        long Size
        {
            get;
        }

        bool IsExpanded
        {
            get;
            set;
        }

        IOpenXmlPartSize Parent
        {
            get;
        }

        /// <summary>
        /// An ObservableCollection raises change notifications when items are added, removed or
        /// reordered.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<IOpenXmlPartSize> Children
        {
            get;
        }

        void GoToPosition(DocumentWindow window);
        /// <summary>
        /// Takes a non-generic IComparer, so the comparer receives items as object.
        /// </summary>
        void Sort(IComparer comparison);
    }
}
