/*
 * Builds a tree of size nodes over Open XML package parts for WPF views. Each node has an id, a
 * name, a parent and an observable Children collection. Assigning a new Children collection
 * recomputes the node's Size as the sum of its children's sizes. Part sizes are measured by
 * compressing each part's stream into an in-memory zip. Subclasses supply the children and the
 * navigation to the matching place in a PowerPoint window.
 */
using DocumentFormat.OpenXml.Packaging;
using GalaSoft.MvvmLight;
using Ionic.Zip;
using Microsoft.Office.Interop.PowerPoint;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Data;

namespace garriTra.Plugins.FileAnalytics.Models
{
    public abstract class OpenXmlPartSize<T> : ViewModelBase, IOpenXmlPartSize
    {
        private ObservableCollection<IOpenXmlPartSize> children;
        private bool isExpanded;
        private long size;
        private readonly int id;
        private readonly string name;
        private readonly IOpenXmlPartSize parent;

        protected OpenXmlPartSize(IOpenXmlPartSize parent, int id, string name)
        {
            this.id = id;
            this.parent = parent;
            this.name = name;
        }

        public int Id => id;

        public string Name => name;

        public long Size
        {
            get => size;
            protected set => Set(() => Size, ref size, value);
        }

        public IOpenXmlPartSize Parent => parent;

        public ObservableCollection<IOpenXmlPartSize> Children
        {
            get => children;
            protected set
            {
                // Set returns false when the new collection equals the current one, and Size is
                // then left unchanged, so only a changed collection triggers a recount; for
                // example, children sized 120, 0 and 40 give this node a Size of 160.
                if (!Set(() => Children, ref children, value))
                {
                    return;
                }

                Size = value.Sum(size => size.Size);
            }
        }

        public bool IsExpanded
        {
            get => isExpanded;
            set => Set(() => IsExpanded, ref isExpanded, value);
        }

        /// <summary>
        /// The sort is applied to the default collection view of Children rather than to the
        /// collection itself, so bound views reorder while Children keeps its order; the cast
        /// relies on that view being a ListCollectionView.
        /// </summary>
        public void Sort(IComparer comparison)
        {
            ((ListCollectionView)CollectionViewSource.GetDefaultView(Children)).CustomSort = comparison;
        }

        protected long GetPartsSize(IEnumerable<OpenXmlPart> parts)
        {
            return parts.Sum(o => GetSize(o));
        }

        protected long GetPartsSize(params IEnumerable<OpenXmlPart>[] partss)
        {
            return partss.SelectMany(parts => parts).Sum(o => GetSize(o));
        }

        protected long GetPartsSize(params OpenXmlPart[] others)
        {
            return others.Sum(o => GetSize(o));
        }

        /// <summary>
        /// Size is the byte length of a zip archive that holds the part's stream as its one entry,
        /// so it reflects the compressed size plus zip headers rather than the raw part length. A
        /// null part counts as 0, so callers can pass optional parts directly.
        /// </summary>
        private long GetSize(OpenXmlPart o)
        {
            if (o is null)
            {
                return 0;
            }

            using (var zip = new ZipFile())
            using (var ms = new MemoryStream())
            using (var stream = o.GetStream())
            {
                zip.AddEntry("IamHereFor", stream);

                zip.Save(ms);

                return ms.Length;
            }
        }

        public abstract void GoToPosition(DocumentWindow window);

        protected abstract IEnumerable<IOpenXmlPartSize> GetChildren(T part);
    }
}
