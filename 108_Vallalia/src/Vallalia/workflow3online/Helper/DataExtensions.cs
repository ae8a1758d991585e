/*
 * Supplies two extension methods on WorkflowItemModel; both return fixed numbers and never read
 * the item passed in.
 */
using vallalia.workflow3.ui.Models;

namespace vallalia.workflow3online.Helper
{
    internal static class DataExtensions
    {
        internal static int GetTorderelBeraterNummer(this WorkflowItemModel workflowItem)
        {
            return 1000;
        }

        internal static int GetTorderelMandantNummer(this WorkflowItemModel workflowItem)
        {
            return 9999;
        }
    }
}
