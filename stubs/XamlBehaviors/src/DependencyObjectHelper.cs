// Stand-in for Microsoft.Xaml.Behaviors (not served here): only the member that 001 calls
// (AttachedProperties/EditExtension.cs, GetSelfAndAncestors). The XAML of 001 uses no trigger or action.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Microsoft.Xaml.Behaviors
{
    public static class DependencyObjectHelper
    {
        /// <summary>
        /// The object itself, then its parents in the visual tree up to the root.
        /// </summary>
        public static IEnumerable<DependencyObject> GetSelfAndAncestors(this DependencyObject dependencyObject)
        {
            while (dependencyObject != null)
            {
                yield return dependencyObject;
                dependencyObject = VisualTreeHelper.GetParent(dependencyObject);
            }
        }
    }
}
