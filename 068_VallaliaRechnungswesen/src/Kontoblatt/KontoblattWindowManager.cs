/*
 * Opens one account-sheet window per Mandant and sends later requests for the same Mandant to the
 * window already open. Show holds Locker and looks up the Mandant's Id in Mandants. It either
 * points the existing application model at the requested account, or sets up the WPF UI once and
 * builds a new window through ShowWindow. Closing a window saves its settings, and its Closed
 * handler drops it from Mandants, so the next Show creates a new one. CloseAllWindows closes every
 * registered window on its own dispatcher and then asks the dispatcher to leave all nested frames.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Models;
using Vallalia.Rechnungswesen.Kontenblatt.Lib;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;

namespace Vallalia.Rechnungswesen.Kontoblatt
{
    internal static class KontoblattWindowManager
    {
        #region Members
        /// <summary>
        /// Keyed by Mandant.Id, and each value pairs the application model with its window.
        /// ShowWindow adds the entries and MainWindow_Closed removes them.
        /// </summary>
        private static readonly Dictionary<long, Tuple<IApplicationModel, Window>> Mandants = new Dictionary<long, Tuple<IApplicationModel, Window>>();
        private static readonly object Locker = new object();
        /// <summary>
        /// Carries the window arguments from Show to ShowWindow; it holds no dates.
        /// </summary>
        private sealed class ThreadStartParms
        {
            public FibuClientService FibuClientService { get; private set; }
            public OposClientService OposClientService { get; private set; }
            public DrariRia.Mandant Mandant { get; private set; }
            public Vallalia.BuchungBilanzTypen Typ { get; private set; }
            public long WirtschaftsjahrId { get; private set; }
            public long KontoId { get; private set; }
            public long BuchungId { get; private set; }

            public ThreadStartParms(FibuClientService fibuClientService, OposClientService oposClientService, DrariRia.Mandant mandant, Vallalia.BuchungBilanzTypen typ, long wirtschaftsjahrId, long kontoId, long buchungId)
            {
                FibuClientService = fibuClientService;
                OposClientService = oposClientService;
                Mandant = mandant;
                Typ = typ;
                WirtschaftsjahrId = wirtschaftsjahrId;
                KontoId = kontoId;
                BuchungId = buchungId;
            }
        }

        /// <summary>
        /// Set only after the first window has been created, so if setup or ShowWindow throws, the
        /// next Show runs the setup again.
        /// </summary>
        private static bool _kontoBlattUiInitDone;
        /// <summary>
        /// Never reset here, so only the first CloseAllWindows call closes windows; later calls
        /// return true at once.
        /// </summary>
        private static bool _kontoBlattUiExitDone;
        #endregion

        #region Methods
        /// <summary>
        /// Same as the overload below without an OposClientService, so the data model receives null
        /// for it.
        /// </summary>
        public static void Show(FibuClientService fibuClientService, DrariRia.Mandant mandant, Vallalia.BuchungBilanzTypen typ = Vallalia.BuchungBilanzTypen.Finanzbuchhaltung, long wirtschaftsjahrId = 0, long kontoId = 0, long buchungId = 0, DateTime? startDatum = null, DateTime? endeDatum = null)
        {
            Show(fibuClientService, null, mandant, typ, wirtschaftsjahrId, kontoId, buchungId, startDatum, endeDatum);
        }

        public static void Show(FibuClientService fibuClientService, OposClientService oposClientService, DrariRia.Mandant mandant, Vallalia.BuchungBilanzTypen typ = Vallalia.BuchungBilanzTypen.Finanzbuchhaltung, long wirtschaftsjahrId = 0, long kontoId = 0, long buchungId = 0, DateTime? startDatum = null, DateTime? endeDatum = null)
        {
            lock (Locker)
            {
                // An open window for this Mandant is reused and jumps to the requested account and
                // booking. An unmapped typ throws from BuchungBilanzTypToInt before the window is
                // activated.
                if (Mandants.TryGetValue(mandant.Id, out var app))
                {
                    app.Item1.ShowKonto(wirtschaftsjahrId, null, startDatum, endeDatum, BuchungBilanzTypToInt(typ), kontoId, 0, buchungId, 0);
                    app.Item1.Activate(app.Item2);
                    return;
                }

                #region Init UI
                if (!_kontoBlattUiInitDone)
                {
                    Factory.InitUi(true);
                    System.Windows.Application currentApplication = System.Windows.Application.Current;
                    if (currentApplication == null)
                    {
                        // Constructing an Application registers it as Application.Current for the
                        // process, and OnExplicitShutdown keeps it running after the last window
                        // closes.
                        System.Windows.Application uiApp = new System.Windows.Application { ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown };
                    }
                    Factory.UpdateSettings();
                }
                #endregion

                ShowWindow(new ThreadStartParms(fibuClientService, oposClientService, mandant, typ, wirtschaftsjahrId, kontoId, buchungId));

                _kontoBlattUiInitDone = true;

                // The new window opens on the default view; another view that ShowKonto maps, or a
                // date range, is applied afterwards as on an open window.
                if (typ == Vallalia.BuchungBilanzTypen.BilanzAbgeschlossen || typ == Vallalia.BuchungBilanzTypen.BilanzOffen || typ == Vallalia.BuchungBilanzTypen.Buchung_VortragOffen || startDatum.HasValue || endeDatum.HasValue)
                {
                    Mandants[mandant.Id].Item1.ShowKonto(wirtschaftsjahrId, null, startDatum, endeDatum, BuchungBilanzTypToInt(typ), kontoId, 0, buchungId, 0);
                }
            }
        }

        private static void ShowWindow(object threadStartParms)
        {
            // Takes object and does nothing for any argument of another type.
            if (!(threadStartParms is ThreadStartParms parms))
            {
                return;
            }

            var window = Factory.CreateMainWindow();
            window.Closing += MainWindow_Closing;
            window.Closed += MainWindow_Closed;

            var dataModel = new KontoblattDataModel(parms.FibuClientService, parms.OposClientService, parms.Mandant, 0, "");
            var infoModel = new InfoModel("vallalia.kontenblatt online", null, true, FileVersionInfo.GetVersionInfo(typeof(Factory).Assembly.Location ?? "").FileVersion,
                Kontenblatt.Lib.Properties.Resources.Done);
            // The year, account and booking ids are passed as switch/value pairs; with the
            // defaults they are all "0".
            var app = Factory.CreateApplicationModel(window, dataModel, infoModel, null, "/z", parms.WirtschaftsjahrId.ToString(), "/kid", parms.KontoId.ToString(), "/eid", parms.BuchungId.ToString());

            // Add throws on a duplicate key; Show only reaches this after TryGetValue found no
            // entry for this Mandant while holding Locker.
            Mandants.Add(parms.Mandant.Id, new Tuple<IApplicationModel, Window>(app, window));
            dataModel.CollectStatistics(1200, 1);

            window.DataContext = app;
            // Lets the WPF window receive keyboard input correctly when it is shown modelessly
            // from a Windows Forms message loop.
            System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(window);
            window.Show();
        }

        /// <summary>
        /// Stores the window's settings through its application model before it closes; a sender
        /// that is not a Window, or has no such DataContext, is ignored.
        /// </summary>
        private static void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            ((sender as Window)?.DataContext as IApplicationModel)?.SaveSettings();
        }

        private static void MainWindow_Closed(object sender, EventArgs e)
        {
            if (!(sender is Window window))
            {
                return;
            }
            // Finds the entry by window reference. When nothing matches, FirstOrDefault returns
            // the default pair, whose Key is 0.
            var kvp = Mandants.FirstOrDefault(m => m.Value.Item2.Equals(window));
            if (kvp.Key == 0)
            {
                return;
            }

            Mandants.Remove(kvp.Key);
        }

        /// <summary>
        /// Translates the view type into the numeric value ShowKonto takes. Only these four values
        /// are mapped, and any other throws ArgumentOutOfRangeException.
        /// </summary>
        private static long BuchungBilanzTypToInt(Vallalia.BuchungBilanzTypen typ)
        {
            switch (typ)
            {
                case Vallalia.BuchungBilanzTypen.Finanzbuchhaltung:
                    return 0;

                case Vallalia.BuchungBilanzTypen.BilanzAbgeschlossen:
                    return 3;

                case Vallalia.BuchungBilanzTypen.BilanzOffen:
                    return 5;

                case Vallalia.BuchungBilanzTypen.Buchung_VortragOffen:
                    return 1;

                default:
                    throw new ArgumentOutOfRangeException(nameof(typ), typ, null);
            }
        }

        /// <summary>
        /// Closes all windows.
        /// </summary>
        public static bool CloseAllWindows()
        {
            if (_kontoBlattUiExitDone)
            {
                return true;
            }

            _kontoBlattUiExitDone = true;

            // Closing a window raises MainWindow_Closed, which removes its entry from Mandants, so
            // the loop walks a copy to avoid changing the dictionary while enumerating it.
            foreach (var app in Mandants.Values.ToList())
            {
                // Each window is closed on its own dispatcher with a synchronous Invoke.
                // Exceptions from Close are swallowed so the remaining windows still get closed.
                app.Item2?.Dispatcher.Invoke(DispatcherPriority.Normal, (Action<WindowBase>)(o =>
                {
                    try
                    {
                        o.Close();
                    }
                    catch { }
                }), app.Item2);
            }

            // Asks every nested dispatcher frame to exit once the windows are closed.
            Dispatcher.ExitAllFrames();
            return true;
        }
        #endregion
    }
}
