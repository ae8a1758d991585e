/*
 * Combinable flags: for example, 1 | 4 = 5 means ShowMessageOnSuccess plus IgnoreCloseOnNoChanges,
 * and Default 0 sets none.
 */
namespace Vallalia.Core.UI.ViewModels
{
    [System.Flags]
    public enum EditSaveBehaviour
    {
        Default = 0,
        ShowMessageOnSuccess = 1 << 0,
        IgnoreCloseOnSuccess = 1 << 1,
        IgnoreCloseOnNoChanges = 1 << 2,
        IgnoreWarnings = 1 << 3
    }
}
