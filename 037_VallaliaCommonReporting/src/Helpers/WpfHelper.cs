/*
 * Searches the logical tree below a content element, depth first, for the first descendant of type
 * T.
 */
using System.Linq;
using System.Windows;

namespace Vallalia.Common.Reporting.Helpers
{
    internal static class WpfHelper
    {
        public static T GetLogicalChild<T>(this FrameworkContentElement frameworkContentElement) where T : FrameworkContentElement
        {
            // Only FrameworkContentElement children are visited, so a T below any other kind of
            // logical child is never found.
            var children = LogicalTreeHelper.GetChildren(frameworkContentElement).OfType<FrameworkContentElement>().ToList();

            if (children.Count == 0)
                return null;

            foreach (var child in children)
            {
                var item = child as T;

                if (item != null)
                    return item;

                // A child's whole subtree is searched before its next sibling, so a deep match
                // under an earlier child wins.
                item = GetLogicalChild<T>(child);

                if (item != null)
                    return item;
            }

            return null;
        }
    }
}
