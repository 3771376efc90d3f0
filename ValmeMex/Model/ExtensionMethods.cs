/*
 * Walks up the WPF visual tree from an element to find the nearest ancestor that meets a
 * condition. The generic overload combines a type test and an optional predicate into one
 * condition, runs the non-generic search with it, and casts the result.
 */
using System.Windows;
using System.Windows.Media;

namespace ValmeMex.Model
{
    public static class ExtensionMethods
    {
        public static T FindAncestor<T>(this Visual @this, System.Func<T, bool> predicate = null) 
            where T : Visual
        {
            return FindAncestor(@this, v => v is T && (predicate == null || predicate((T)v))) as T;
        }

        public static Visual FindAncestor(this Visual @this, System.Predicate<Visual> predicate)
        {
            if (@this == null)
                return null;
            var parent = @this as DependencyObject;
            // The starting element is never tested. The loop stops at the first match, or at the
            // root, where parent becomes null and null is returned.
            while ((parent = VisualTreeHelper.GetParent(parent)) != null)
            {
                var v = parent as Visual;
                if (v != null && predicate(v))
                    break;
            }
            return parent as Visual;
        }
    }
}
