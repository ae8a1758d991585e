namespace Vallalia.Common.Ui.Utils.Notifications;

using System.Windows;

/// <summary>
/// Shows messages and questions for <see cref="MessageBoxHandler"/>; <see cref="DefaultMessageBox"/> is used
/// until another implementation is registered.
/// </summary>
public interface IMessageBox
{
    void ShowMessage(string messageBoxText, string caption);

    void ShowMessage(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon);

    void ShowMessage(Window owner, string messageBoxText, string caption);

    void ShowMessage(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon);

    MessageBoxResult ConfirmMessage(string messageBoxText, string caption);

    MessageBoxResult ConfirmMessage(string messageBoxText, string caption, MessageBoxButton button);

    MessageBoxResult ConfirmMessage(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon,
        MessageBoxResult defaultResult);

    MessageBoxResult ConfirmMessage(Window owner, string messageBoxText, string caption);

    MessageBoxResult ConfirmMessage(Window owner, string messageBoxText, string caption, MessageBoxButton button);

    MessageBoxResult ConfirmMessage(Window owner, string messageBoxText, string caption, MessageBoxButton button,
        MessageBoxImage icon, MessageBoxResult defaultResult);
}
