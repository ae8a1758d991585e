/*
 * Delegate for events that pass a HelpEventArgs payload along with the raising object.
 */
namespace Vallalia.Common.Ui.Controls
{
    public delegate void HelpEventHandler(object sender, HelpEventArgs args);
}
