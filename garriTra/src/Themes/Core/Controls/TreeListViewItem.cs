using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace garriTra.Themes.Core.Controls {
    /// <summary>
    /// Row container for TreeListView that works out its own nesting depth and turns on
    /// virtualization by default.
    /// </summary>
    public class TreeListViewItem : TreeViewItem {
        static TreeListViewItem() {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TreeListViewItem), new FrameworkPropertyMetadata(typeof(TreeListViewItem)));
            VirtualizingStackPanel.IsVirtualizingProperty.OverrideMetadata(typeof(TreeListViewItem), new FrameworkPropertyMetadata(true));
        }

        /// <summary>
        /// The value -1 means not computed yet; it is set in the constructor.
        /// </summary>
        int depth;
        public int Level {
            get {
                // The depth is computed on first read and then kept. A child of a root item reads
                // its parent's Level of 0 and gets 1, while an item whose owner is not a
                // TreeListViewItem gets 0.
                if (depth == -1) {
                    TreeListViewItem parent = ItemsControl.ItemsControlFromItemContainer(this) as TreeListViewItem;
                    depth = (parent != null) ? parent.Level + 1 : 0;
                    Debug.Print("level is -1; reevaluated to: " + depth);
                }
                return depth;
            }
        }

        protected override DependencyObject GetContainerForItemOverride() {
            return new TreeListViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item) {
            // Children that are already TreeListViewItem are used directly; any other child gets a
            // new TreeListViewItem, so every level has Level.
            return (item is TreeListViewItem);
        }

        public TreeListViewItem() : base() {
            depth = -1;
        }
    }
}
