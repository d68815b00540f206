/*
 * Extends the platform TreeView with a grid-style column set and a flag for reordering columns.
 * The column set and the flag are exposed as dependency properties for styles to bind to. It makes
 * each generated row a TreeListViewItem, so the rows and their nested children are built from that
 * item type.
 */
using System.Windows;
using System.Windows.Controls;
using garriTra.Themes.Core.Controls;

namespace garriTra.Controls.Controls.TreeListView {
    public class TreeListView : TreeView {
        static TreeListView() {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TreeListView), new FrameworkPropertyMetadata(typeof(TreeListView)));
        }

        /// <summary>
        /// No default value is registered, so the constructor gives each instance its own
        /// collection; a collection set as a metadata default would be shared by every view.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty =
            DependencyProperty.Register("Columns", typeof(GridViewColumnCollection), typeof(TreeListView));

        public GridViewColumnCollection Columns
        {
            get { return (GridViewColumnCollection)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        public static readonly DependencyProperty AllowsColumnReorderProperty =
            DependencyProperty.Register("AllowsColumnReorder", typeof(bool), typeof(TreeListView), new UIPropertyMetadata(true));

        public bool AllowsColumnReorder
        {
            get { return (bool)GetValue(AllowsColumnReorderProperty); }
            set { SetValue(AllowsColumnReorderProperty, value); }
        }

        public TreeListView() : base() {
            Columns = new GridViewColumnCollection();
        }

        protected override DependencyObject GetContainerForItemOverride() {
            return new TreeListViewItem();
        }

        /// <summary>
        /// Items that are already TreeListViewItem are shown as they are, and any other item is
        /// wrapped by the container created above.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item) {
            return (item is TreeListViewItem);
        }
    }
}
