/*
 * Options for the client selection dialog, with nothing added to the base.
 */
namespace DrariRia.UI.Models
{
    public sealed class MandantDialogOptions : DialogOptionsBase
    {
    }
}
