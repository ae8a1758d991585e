/*
 * Dialog presentation: Default (0), or one of two forced modes.
 */
namespace Vallalia.Core.UI.Dialogs
{
    public enum VallaliaDialogPresentation
    {
        Default = 0,
        ForceVallaliaWindow,
        ForceEmbedded
    }
}
