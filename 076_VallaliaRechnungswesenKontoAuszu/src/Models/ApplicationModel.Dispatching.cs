/*
 * Part of the application model: commands that fit the main window to the host's window and open
 * the help file, thin forwarders that marshal work onto the UI dispatcher, and handlers that open
 * an account, documents or references for the current voucher. The reposition command asks
 * subscribers of KamEvent for a window rectangle and only moves the window when a handler reports
 * success. The handlers read the shared CurrentBeleg, Snippet and view-mode state and pass them on
 * to the display methods.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Utils;
using Vallalia.Common.OsTools;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Data;
using Vallalia.Data.Stammdaten;
using Vallalia.Config;
using Vallalia.Interfaces;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Interfaces;
using Vallalia.Global;
using Path = System.IO.Path;

#nullable enable

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models;

public sealed partial class ApplicationModel: IApplicationModel, IDisposable, IDigestKeyboard, INotifyPropertyChanged,
    IMiniDatamodel, IFocusHandlerFocusModel
{
    /// <summary>
    /// Created once on first access and then reused. With no KamEvent subscribers nothing can
    /// answer the position request, so the command does nothing.
    /// </summary>
    public ICommand RepositionCommand => _repositionCommand ??= new DelegateCommand(_ =>
    {
        if (KamEvent is null) return;

        var request = new KamEventArgs(Vallalia.Global.FibuCommands.InquireKamWindowPos);
        KamEvent(this, request);
        // A handler fills Left, Top, Width, Height and Success on the same request object; if it
        // does not set Success, the window keeps its current bounds.
        if (!request.Success) return;

        // Restored to Normal before the bounds are assigned so they act on a normal, sized window
        // rather than a maximized one.
        MainWindow.WindowState = WindowState.Normal;

        MainWindow.Left = request.Left + 10 /*Platz für Border - verwaist - wird nicht mehr angezeigt*/;
        MainWindow.Top = request.Top;

        // Example: a reported rectangle with Left 100 and Width 800 gives Left 110 and Width 780,
        // leaving a 10-unit gap on each side; Height 600 gives 590 while Top is not changed.
        MainWindow.Width = request.Width - 20 /*Platz für Border - verwaist - wird nicht mehr angezeigt*/;
        MainWindow.Height = request.Height - 10 /*Platz für Border - verwaist - wird nicht mehr angezeigt*/;
    });


    public ICommand HelpCommand => _helpCommand ??= new DelegateCommand(_ =>
    {
        try
        {
            // Online mode looks for the help file next to the executable and opens topic 1068;
            // otherwise it looks in Winmenue.LocalAssemblyDir and opens topic 1004. A missing file
            // is skipped silently.
            var kamHelpFile = DataModel.IsOnline
                ? Path.Combine(System.Windows.Forms.Application.StartupPath, "vallalia.onlinefibu.chm")
                : Path.Combine(Winmenue.LocalAssemblyDir, "vallalia.fibu.chm");
            if (File.Exists(kamHelpFile))
                System.Windows.Forms.Help.ShowHelp(null, kamHelpFile, System.Windows.Forms.HelpNavigator.TopicId,
                    DataModel.IsOnline ? "1068" : "1004");
        }
        catch (Exception x)
        {
            // Errors are only traced and never rethrown, so a failed help call cannot end the
            // command.
            Trace.TraceError($@"Fehler beim öffnen der Hilfe:{Environment.NewLine}{x.Formatted()}");
        }
    });

    //
    // Dispatching
    //

    // ReSharper disable once UnusedMember.Local
    void Dispatch(Action action, DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
        => Dispatcher.Dispatch(action, dispatcherPriority);

    // ReSharper disable once UnusedMember.Local
    void Dispatch<T1>(Action<T1> action, T1 t1, DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
        => Dispatcher.Dispatch(action, t1, dispatcherPriority);

    // ReSharper disable once UnusedMember.Local
    void Dispatch<T1, T2>(Action<T1, T2> action, T1 t1, T2 t2,
        DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
        => Dispatcher.Dispatch(action, t1, t2, dispatcherPriority);

    // ReSharper disable once UnusedMember.Local
    void Dispatch<T1, T2, T3>(Action<T1, T2, T3> action, T1 t1, T2 t2, T3 t3,
        DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
        => Dispatcher.Dispatch(action, t1, t2, t3, dispatcherPriority);

    // ReSharper disable once UnusedMember.Local
    void Dispatch<T1, T2, T3, T4>(Action<T1, T2, T3, T4> action, T1 t1, T2 t2, T3 t3, T4 t4,
        DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
        => Dispatcher.Dispatch(action, t1, t2, t3, t4, dispatcherPriority);

    // ReSharper disable once UnusedMember.Local
    void Dispatch<T1, T2, T3, T4, T5>(Action<T1, T2, T3, T4, T5> action, T1 t1, T2 t2, T3 t3, T4 t4, T5 t5,
        DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
        => Dispatcher.Dispatch(action, t1, t2, t3, t4, t5, dispatcherPriority);

    // ReSharper disable once UnusedMember.Local
    void Dispatch<T1, T2, T3, T4, T5, T6>(Action<T1, T2, T3, T4, T5, T6> action, T1 t1, T2 t2, T3 t3, T4 t4, T5 t5,
        T6 t6,
        DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
        => Dispatcher.Dispatch(action, t1, t2, t3, t4, t5, t6, dispatcherPriority);

    /// <summary>
    /// Same as the Dispatch forwarders but waits for the result, and counts each call in Syncs
    /// before dispatching.
    /// </summary>
    TRet Sync<T1, T2, TRet>(Func<T1, T2, TRet> func, T1 t1, T2 t2,
        DispatcherPriority dispatcherPriority = DispatcherPriority.Background)
    {
        Syncs++;
        return Dispatcher.Sync(func, t1, t2, dispatcherPriority);
    }

    //
    // FocusHandler stuff
    //

    public string FocusField
    {
        get { return _focusField; }
        set
        {
            // PropertyChanged is raised only when the value actually changes, so bound focus logic
            // does not react to repeated assignments of the same field.
            if (value == _focusField)
                return;
            _focusField = value;
            OnPropertyChanged();
        }
    }

    void ShowKonto(object o)
    {
        // A BankKonto argument is always shown; any other argument needs CanShowKonto to be true.
        if (!(o is BankKonto) && !CanShowKonto) return;

        var bk = o as BankKonto;
        // ReSharper disable once PossibleNullReferenceException
        var k = bk != null ? bk.Konto : IsViewModeOnly ? CurrentBeleg.Konto.Konto : CurrentBeleg?.GegenKonto?.Konto;
        // The booking id is passed only when the account comes from the current voucher; for a
        // bank account it is 0.
        this.ShowKontoblatt(k!, !(o is BankKonto) ? CurrentBeleg?.BuchungId ?? 0 : 0);
    }

    void ShowDokumente(object o)
    {
        var keepDocOpen = false;
        // Only a boolean argument can ask to keep the document open; any other value, including
        // null, counts as false.
        if (o is bool)
            keepDocOpen = (bool)o;
        AddBuchungDokumente(keepDocOpen);
    }

    void ShowVerweiseForBeleg(object o)
    {
        var tr = CurrentBeleg;
        var vs = Snippet;
        var keepDocOpen = false;
        if (o is bool)
            keepDocOpen = (bool)o;

        ShowVerweise(tr!, vs, keepDocOpen);
    }

    void OpenKontoblatt(object o)
    {
        // A voucher without an account, or whose account has no inner account, passes 0 as the
        // account id.
        DataModel.CallKontoblatt(CurrentBeleg.Konto?.Konto?.Id ?? 0, CurrentBeleg.BuchungId);
    }

    public enum ReloadReason
    {
        None,
        VerweiseChanged,
        BausteineChanged,
        NummernSuchMusterChanged,
    }
}
