/*
 * Extension helpers for UserControl. The message box overloads find the control's host window and
 * forward to its MsgBox methods, and they do nothing when the control is null or is not hosted in
 * a WindowBaseExt. The data helpers forward straight to DataFactoryRegistrar and ignore the
 * control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Vallalia.Common.OsTools.LogFile;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Controls;
using Vallalia.Core;
using Vallalia.Data;
using MessageBoxButton = Vallalia.Common.Ui.Controls.MessageBoxButton;

namespace DrariRia.UI.Controls
{
    public static class UserControlExtensions
    {
        public static WindowBaseExt GetWindow(this UserControl control)
        {
            // Window.GetWindow finds the window hosting the control; the as-cast yields null for
            // any other window type or for no window, which the overloads below then skip.
            return Window.GetWindow(control) as WindowBaseExt;
        }

        public static void ShowMessageBox(this UserControl control, string message, string title = null, MbIcons icon = MbIcons.Info, string helpTopic = null, params MessageBoxButton[] buttons)
        {
            control?.GetWindow()?.MsgBox(message, title, icon, helpTopic, buttons);
        }

        public static void ShowMessageBox(this UserControl control, string message, Action<MbButtons> action, string title = null, MbButtons buttons = MbButtons.Ok, MbButtons defaultButton = MbButtons.Ok, MbIcons icon = MbIcons.Info, string helpTopic = null)
        {
            control?.GetWindow()?.MsgBox(message, action, title, buttons, defaultButton, icon, helpTopic);
        }

        public static void ShowMessageBox(this UserControl control, Exception exception, bool verbose = false, string helpTopic = null)
        {
            // Delegates to the overload below with a null action.
            ShowMessageBox(control, exception, null, verbose, helpTopic);
        }

        public static void ShowMessageBox(this UserControl control, Exception exception, Action<MbButtons> action, bool verbose = false, string helpTopic = null)
        {
            control?.GetWindow()?.MsgBox(exception, action, verbose, helpTopic);
        }

        public static T ResolveRepository<T>(this UserControl control, IUnitOfWork unitOfWork = null) where T : IRepository
        {
            // The control argument is not used; the call goes straight to DataFactoryRegistrar
            // with the optional unit of work.
            return DataFactoryRegistrar.ResolveRepository<T>(unitOfWork);
        }

        public static IUnitOfWork CreateUnitOfWork(this UserControl control)
        {
            // Also ignores the control and creates the unit of work from the registrar's Current
            // factory.
            return DataFactoryRegistrar.Current.CreateUnitOfWork();
        }
    }
}
