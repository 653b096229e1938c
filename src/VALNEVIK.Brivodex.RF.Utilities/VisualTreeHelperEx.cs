using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace VALNEVIK.Brivodex.RF.Utilities
{
    /// <summary>
    /// Walks the visual tree up to an element's parents or down to its children.
    /// </summary>
    public static class VisualTreeHelperEx
    {
        /// <summary>
        /// The children of the given type, in tree order; with recursive, the whole subtree.
        /// </summary>
        public static IEnumerable<T> GetChildsByType<T>(DependencyObject element, bool recursive) where T : DependencyObject
        {
            var result = new List<T>();
            CollectChilds(element, recursive, result);
            return result;
        }

        /// <summary>
        /// The first child of the given type, or null.
        /// </summary>
        public static T GetChildByType<T>(DependencyObject element, bool recursive) where T : DependencyObject
        {
            return GetChildsByType<T>(element, recursive).FirstOrDefault();
        }

        /// <summary>
        /// The element itself, or else the first of its children, of the given type and name.
        /// </summary>
        public static T GetSelfAndChildsByTypeAndName<T>(DependencyObject element, string name, bool recursive) where T : FrameworkElement
        {
            var self = element as T;
            if (self != null && self.Name == name)
            {
                return self;
            }

            return GetChildsByType<T>(element, recursive).FirstOrDefault(child => child.Name == name);
        }

        /// <summary>
        /// The nearest parent of the given type, or null.
        /// </summary>
        public static T GetParentByType<T>(DependencyObject element) where T : DependencyObject
        {
            var parent = GetParent(element);
            while (parent != null && !(parent is T))
            {
                parent = GetParent(parent);
            }

            return parent as T;
        }

        /// <summary>
        /// The element itself when it is of the given type, else its nearest parent of that type.
        /// </summary>
        public static T GetSelfAndParentByType<T>(this DependencyObject element) where T : DependencyObject
        {
            return element as T ?? GetParentByType<T>(element);
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            if (element == null)
            {
                return null;
            }

            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
            {
                var parent = VisualTreeHelper.GetParent(element);
                if (parent != null)
                {
                    return parent;
                }
            }

            // Elements outside the visual tree, such as the content of a popup, reach their
            // parent through the logical tree.
            return LogicalTreeHelper.GetParent(element);
        }

        private static void CollectChilds<T>(DependencyObject element, bool recursive, List<T> result) where T : DependencyObject
        {
            if (element == null || !(element is Visual || element is System.Windows.Media.Media3D.Visual3D))
            {
                return;
            }

            int count = VisualTreeHelper.GetChildrenCount(element);
            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                var typed = child as T;
                if (typed != null)
                {
                    result.Add(typed);
                }

                if (recursive)
                {
                    CollectChilds(child, true, result);
                }
            }
        }
    }
}
