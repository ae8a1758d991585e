/*
 * Which of up to four dialog buttons cancels, if any.
 */
namespace Vallalia.Core.UI.Dialogs
{
    public enum VallaliaDialogCancelButton
    {
        None,
        Button1,
        Button2,
        Button3,
        Button4
    }
}
