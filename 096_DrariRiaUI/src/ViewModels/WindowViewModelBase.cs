/*
 * Base for view models bound to a window. The window registers itself through SetWindow, which
 * fills Owner. Close, FocusFirstElement and the ShowMessageBox overloads act on that Owner. Focus
 * and message boxes run on a thread-pool task that waits for Owner through GetOwner, so they can
 * be called before the window is attached. If no Owner appears in time, the action is dropped.
 */
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Utils;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Threading;

namespace DrariRia.UI.ViewModels;

internal abstract class WindowViewModelBase : ViewModelBase, IWindowBaseViewModel
{
    private string? _title;

    protected WindowViewModelBase()
    {
        // The command parameter is passed through as the dialog result. Anything that is not a
        // bool gives null.
        CloseCommand = new DelegateCommand(o => Close(o as bool?));
    }

    public ICommand CloseCommand { get; protected set; }

    public string? Title
    {
        get => _title;
        set
        {
            if (_title != value)
            {
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }
    }

    public WindowBase? Owner { get; private set; }

    public WindowBase? GetOwner()
    {
        var i = 0;
        // Polls up to 20 times at 100 ms, blocking the calling thread for about 2 seconds at most,
        // and returns null if no window was set by then.
        while (Owner == null && i++ < 20) { Thread.Sleep(100); }
        return Owner;
    }

    /// <summary>
    /// Can block for up to about 2 seconds through GetOwner. Without an owner it falls back to the
    /// dispatcher of the current thread.
    /// </summary>
    protected Dispatcher Dispatcher => GetOwner()?.Dispatcher ?? Dispatcher.CurrentDispatcher;

    /// <summary>
    /// With no Owner and onlyOwner false, whichever window is active gets closed instead.
    /// </summary>
    protected void Close(bool? dialogResult = null, bool onlyOwner = false)
    {
        if (Owner != null)
        {
            WpfHelper.CloseDialog(Owner, dialogResult);
        }
        else if (onlyOwner == false)
        {
            WpfHelper.CloseActiveWindow(dialogResult);
        }
    }

    public virtual void SetWindow(WindowBase window)
    {
        Owner = window;
    }

    public void FocusFirstElement()
    {
        // The wait for the owner runs off the calling thread. The focus change is then queued on
        // the owner's dispatcher.
        Task.Run(() =>
        {
            var owner = GetOwner();
            owner?.Dispatcher.BeginInvoke(new Action(() => FocusHandler.FocusFirstElement(owner, false)));
        });
    }

    protected void ShowMessageBox(
        string message,
        string? title = null,
        MbIcons icon = MbIcons.Error,
        string? helpTopic = null,
        params MessageBoxButton[] buttons)
    {
        Task.Run(() =>
        {
            var owner = GetOwner();
            // If no owner arrives within the polling window, the message is silently not shown.
            if (owner == null) { return; }

            owner.MsgBox(message, title, icon, helpTopic, buttons);
        });
    }

    protected void ShowMessageBox(
        string message,
        Action<MbButtons> action,
        string? title = null,
        MbButtons buttons = MbButtons.Ok,
        MbButtons defaultButton = MbButtons.Ok,
        MbIcons icon = MbIcons.Error,
        string? helpTopic = null)
    {
        Task.Run(() =>
        {
            var owner = GetOwner();
            if (owner == null) { return; }

            owner.MsgBox(message, action, title, buttons, defaultButton, icon, helpTopic);
        });
    }

    protected void ShowMessageBox(Exception exception, bool verbose = false, string? helpTopic = null)
    {
        // Delegates with no callback action.
        ShowMessageBox(exception, null, verbose, helpTopic);
    }

    protected void ShowMessageBox(Exception exception, Action<MbButtons>? action, bool verbose = false, string? helpTopic = null)
    {
        Task.Run(() =>
        {
            var owner = GetOwner();
            if (owner == null) { return; }

            owner.MsgBox(exception, action, verbose, helpTopic);
        });
    }
}
