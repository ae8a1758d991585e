/*
 * Delegate for events that pass a TextSelectedEventArgs payload along with the raising object.
 */
namespace Vallalia.Common.Ui.Models
{
    public delegate void TextSelectedEventHandler(object sender, TextSelectedEventArgs args);
}
