/*
 * Extension helpers that search the WPF visual tree for an element of a given type, either
 * downward from a node or upward through its parents. The class name matches
 * System.Windows.Media.VisualTreeHelper, so calls to the framework helper are written fully
 * qualified.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace FasteningManager.Core.CompornentHelpers
{
    /// <summary>
    /// VisualTree制御拡張クラス
    /// </summary>
    public static class VisualTreeHelper
    {
        /// <summary>
        /// VisualTreeの子から取得
        /// </summary>
        public static T FindDescendant<T>(this DependencyObject obj) where T : DependencyObject
        {
            // Searches depth-first: each child is tested, then its whole subtree, before the next
            // sibling. The first match in that order is returned, or null when there is none.
            if (obj == null) return default(T);
            var cnt = System.Windows.Media.VisualTreeHelper.GetChildrenCount(obj);
            for (int i = 0; i < cnt; i++)
            {
                var child = System.Windows.Media.VisualTreeHelper.GetChild(obj, i);
                var t = child as T ?? FindDescendant<T>(child);
                if (t != null) return t;
            }
            return default(T);
        }

        /// <summary>
        /// VisualTreeの子から取得
        /// </summary>
        public static List<T> FindDescendants<T>(DependencyObject obj, List<T> result = null) where T : DependencyObject
        {
            if (obj == null)
                return null;

            if (result == null)
                result = new List<T>();

            var cnt = System.Windows.Media.VisualTreeHelper.GetChildrenCount(obj);
            for (int i = 0; i < cnt; i++)
            {
                var child = System.Windows.Media.VisualTreeHelper.GetChild(obj, i);

                // A matching child is added without searching inside it, so matches nested below
                // another match are not collected. The same list is passed down the recursion and
                // returned; a null start returns null rather than an empty list.
                if (child as T != null)
                {
                    result.Add(child as T);
                }
                else
                {
                    result = FindDescendants(child, result);
                }                
            }
            return result;
        }
        /// <summary>
        /// VisualTreeの親から取得
        /// </summary>
        public static T FindAncestor<T>(this DependencyObject obj) where T : DependencyObject
        {
            // The start element itself is tested first, so an element of type T returns itself;
            // otherwise visual parents are followed until the root yields null.
            while (obj != null)
            {
                var t = obj as T;
                if (t != null) return t;
                obj = System.Windows.Media.VisualTreeHelper.GetParent(obj);
            }
            return default(T);
        }
    }
}
