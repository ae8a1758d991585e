/*
 * Shows WPF message boxes. Overloads without an owner take WpfHelper.GetActiveWindow() as the
 * owner, and the short forms fill in the button, the icon and the default result. Every call ends
 * in one of two full overloads, which run MessageBox.Show through
 * Application.Current.Dispatcher.Invoke. This way a caller on any thread gets a box on the UI
 * thread.
 */
namespace Vallalia.Common.Ui.Utils.Notifications;

using System;
using System.Windows;
using System.Windows.Threading;

public sealed class DefaultMessageBox : IMessageBox
{
    public void ShowMessage(string messageBoxText, string caption)
    {
        ShowMessage(WpfHelper.GetActiveWindow(), messageBoxText, caption);
    }

    public void ShowMessage(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
    {
        ShowMessage(WpfHelper.GetActiveWindow(), messageBoxText, caption, button, icon);
    }

    public void ShowMessage(Window owner, string messageBoxText, string caption)
    {
        // Plain messages default to an OK button with the Asterisk icon.
        ShowMessage(owner, messageBoxText, caption, MessageBoxButton.OK, MessageBoxImage.Asterisk);
    }

    public void ShowMessage(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            // The default result is fixed at OK, whatever the button set is.
            MessageBox.Show(owner, messageBoxText, caption, button, icon, MessageBoxResult.OK);
            // After the box closes, an empty action is queued at ApplicationIdle priority.
            // BeginInvoke returns without waiting for it.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => { }));
        });
    }

    public MessageBoxResult ConfirmMessage(string messageBoxText, string caption)
    {
        return ConfirmMessage(messageBoxText, caption, MessageBoxButton.YesNo);
    }

    public MessageBoxResult ConfirmMessage(string messageBoxText, string caption,
        MessageBoxButton button)
    {
        return ConfirmMessage(WpfHelper.GetActiveWindow(), messageBoxText, caption, button);
    }

    public MessageBoxResult ConfirmMessage(string messageBoxText, string caption,
        MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
    {
        return ConfirmMessage(WpfHelper.GetActiveWindow(), messageBoxText, caption, button, icon, defaultResult);
    }

    public MessageBoxResult ConfirmMessage(Window owner, string messageBoxText, string caption)
    {
        return ConfirmMessage(owner, messageBoxText, caption, MessageBoxButton.YesNo);
    }

    public MessageBoxResult ConfirmMessage(Window owner, string messageBoxText, string caption,
        MessageBoxButton button)
    {
        // YesNo and YesNoCancel get Yes as their default result, and OK and OKCancel get OK. The
        // icon on this path is always Question.
        var defaultResult = button is MessageBoxButton.YesNo or MessageBoxButton.YesNoCancel ? MessageBoxResult.Yes : MessageBoxResult.OK;
        return ConfirmMessage(owner, messageBoxText, caption, button, MessageBoxImage.Question, defaultResult);
    }

    public MessageBoxResult ConfirmMessage(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
    {
        // Invoke blocks the caller until the user closes the box, then hands the chosen result
        // back to the calling thread.
        return Application.Current.Dispatcher.Invoke(() =>
        {
            var result = MessageBox.Show(owner, messageBoxText, caption, button, icon, defaultResult);
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => { }));
            return result;
        });
    }
}
