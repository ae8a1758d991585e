/*
 * Handles Enter for a FrameworkElement, given a parameter, and returns a bool result.
 */
using System.Windows;

namespace Vallalia.Common.Ui.Utils
{
    public interface IFocusHandlerEnterHandler
    {
        bool HandleEnter(FrameworkElement element, object parameter);
    }
}
