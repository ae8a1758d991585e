/*
 * Delegate for events that pass a MessageBoxEventArgs payload along with the raising object.
 */
namespace Vallalia.Common.Ui.Controls
{
    public delegate void MessageBoxEventhandler(object sender, MessageBoxEventArgs args);
}
