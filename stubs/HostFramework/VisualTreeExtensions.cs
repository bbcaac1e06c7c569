// Stand-in for the host framework's visual tree helpers.
using System.Windows;
using System.Windows.Media;

namespace JaldeMex.BrandIdentity.Common.Helpers
{
    public static class VisualTreeExtensions
    {
        /// <summary>
        /// The nearest ancestor of type T in the visual tree, or null when there is none.
        /// </summary>
        public static T GetVisualAncestor<T>(this DependencyObject element) where T : DependencyObject
        {
            DependencyObject parent = element == null ? null : VisualTreeHelper.GetParent(element);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return (T)parent;
        }
    }
}
