// Stand-in for Telerik's visual tree extensions (Telerik.Windows.Controls): ParentOfType finds the
// nearest ancestor of a type, FindChildByType the first descendant of a type.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Telerik.Windows.Controls
{
    public static class ParentOfTypeExtensions
    {
        /// <summary>The nearest visual ancestor of type T (the logical parent where there is no visual one), or null.</summary>
        public static T ParentOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            var parent = GetParent(element);
            while (parent != null)
            {
                if (parent is T found)
                    return found;
                parent = GetParent(parent);
            }
            return null;
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            if (element == null)
                return null;
            if (element is Visual || element is Visual3D)
            {
                var visualParent = VisualTreeHelper.GetParent(element);
                if (visualParent != null)
                    return visualParent;
            }
            return LogicalTreeHelper.GetParent(element);
        }
    }

    public static class ChildrenOfTypeExtensions
    {
        /// <summary>The first visual descendant of type T, searched level by level, or null.</summary>
        public static T FindChildByType<T>(this DependencyObject element) where T : DependencyObject
        {
            if (element == null)
                return null;
            var queue = new Queue<DependencyObject>();
            queue.Enqueue(element);
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                if (!(current is Visual) && !(current is Visual3D))
                    continue;
                var count = VisualTreeHelper.GetChildrenCount(current);
                for (var i = 0; i < count; i++)
                {
                    var child = VisualTreeHelper.GetChild(current, i);
                    if (child is T found)
                        return found;
                    queue.Enqueue(child);
                }
            }
            return null;
        }
    }
}
