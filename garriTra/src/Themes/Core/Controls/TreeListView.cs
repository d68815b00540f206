/*
 * TreeListView is a TreeView that carries an optional GridView in its View property and uses
 * TreeListViewItem as the container it generates for each item.
 */
using System.Windows;
using System.Windows.Controls;

namespace garriTra.Themes.Core.Controls
{
    public class TreeListView : TreeView
    {
        public static readonly DependencyProperty ViewProperty = DependencyProperty.Register(nameof(View), typeof(GridView), typeof(TreeListView), new PropertyMetadata(null, OnViewChanged));

        static TreeListView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TreeListView), new FrameworkPropertyMetadata(typeof(TreeListView)));
        }

        public GridView View
        {
            get { return (GridView)GetValue(ViewProperty); }
            set { SetValue(ViewProperty, value); }
        }

        private static void OnViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Items that are not already containers get wrapped in a new TreeListViewItem.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeListViewItem();
        }

        /// <summary>
        /// An item that is already a TreeListViewItem is used directly as its own container instead
        /// of being wrapped a second time.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TreeListViewItem;
        }
    }

}
