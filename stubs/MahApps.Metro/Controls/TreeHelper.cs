// Stand-in for MahApps.Metro: finding parents and named children in the visual and logical trees.
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace MahApps.Metro.Controls
{
    public static class TreeHelper
    {
        /// <summary>The nearest ancestor of type T, or null.</summary>
        public static T TryFindParent<T>(this DependencyObject child)
            where T : DependencyObject
        {
            var parent = GetParentObject(child);
            while (parent != null)
            {
                if (parent is T found)
                {
                    return found;
                }

                parent = GetParentObject(parent);
            }

            return null;
        }

        /// <summary>
        /// The first descendant (depth first) of type T whose Name is childName; with no name,
        /// the first descendant of type T. Null where there is none.
        /// </summary>
        public static T FindChild<T>(this DependencyObject parent, string childName)
            where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }

            // Visual children first; an element with none (not shown yet) is searched through its
            // logical children.
            var count = parent is Visual || parent is Visual3D ? VisualTreeHelper.GetChildrenCount(parent) : 0;
            if (count > 0)
            {
                for (var i = 0; i < count; i++)
                {
                    var found = Match<T>(VisualTreeHelper.GetChild(parent, i), childName);
                    if (found != null)
                    {
                        return found;
                    }
                }

                return null;
            }

            foreach (var logicalChild in LogicalTreeHelper.GetChildren(parent))
            {
                if (logicalChild is DependencyObject child)
                {
                    var found = Match<T>(child, childName);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }

        private static T Match<T>(DependencyObject child, string childName)
            where T : DependencyObject
        {
            if (child is T typed && (string.IsNullOrEmpty(childName) || (child is FrameworkElement fe && fe.Name == childName)))
            {
                return typed;
            }

            return FindChild<T>(child, childName);
        }

        private static DependencyObject GetParentObject(DependencyObject child)
        {
            if (child == null)
            {
                return null;
            }

            if (child is ContentElement contentElement)
            {
                var contentParent = ContentOperations.GetParent(contentElement);
                if (contentParent != null)
                {
                    return contentParent;
                }

                return contentElement is FrameworkContentElement fce ? fce.Parent : null;
            }

            var visualParent = child is Visual || child is Visual3D ? VisualTreeHelper.GetParent(child) : null;
            if (visualParent != null)
            {
                return visualParent;
            }

            if (child is FrameworkElement frameworkElement)
            {
                return frameworkElement.Parent ?? frameworkElement.TemplatedParent;
            }

            return null;
        }
    }
}
