/*
 * Delegate for events that pass a ColorEventArgs payload along with the raising object.
 */
namespace Vallalia.Common.Ui.Controls
{
    public delegate void ColorEventHandler(object sender, ColorEventArgs args);
}
