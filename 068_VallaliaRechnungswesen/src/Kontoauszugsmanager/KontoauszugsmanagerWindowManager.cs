/*
 * Opens, reuses and tracks Kontoauszugsmanager main windows, keeping one window per mandant and
 * mode in the static Mandants registry. Show and Create first look for an existing entry. If one
 * is found, they pass the new arguments to its application model and activate its window;
 * otherwise they initialize the UI once, then build and register a window, data model and
 * application model. Show starts the dispatcher loop on its first call, while Create hands the
 * window back to its caller. Closing a window saves its settings and geometry, Closed removes its
 * registry entry, and CloseAllWindows closes every window and exits the dispatcher frames.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Threading;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Models;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Interfaces;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models;
using Vallalia.Rechnungswesen.Properties;
using DrariRia;

namespace Vallalia.Rechnungswesen.Kontoauszugsmanager
{
    [PublicAPI]
    internal static class KontoauszugsmanagerWindowManager
    {
        /// <summary>
        /// Set once the first window has been built. Show and Create use it to skip repeating UI
        /// initialization, and Show uses it to decide whether to enter Dispatcher.Run.
        /// </summary>
        private static bool _kontoauszugmanagerUiInitDone;
        /// <summary>
        /// Ensures CloseAllWindows does its work only once; later calls return true at once.
        /// </summary>
        private static bool _kontoauszugmanagerUiExitDone;

        /// <summary>
        /// Maps a mandant id to its modes, and each mode to the pair of application model and
        /// window. Entries are added in ShowWindow and Create and removed in MainWindow_Closed.
        /// Only Show and Create take Locker.
        /// </summary>
        private static readonly Dictionary<long, Dictionary<KamBetriebsModi, Tuple<IApplicationModel, Window>>> Mandants = new Dictionary<long, Dictionary<KamBetriebsModi, Tuple<IApplicationModel, Window>>>(); // lock this
        private static readonly object Locker = new object();

        /// <summary>
        /// The registry key is the mandant's id when mandant is given, otherwise the
        /// wirtschaftsjahr's MandantId, so at least one of the two must be non-null.
        /// </summary>
        public static void Show(FibuClientService fibuClientService, IntPtr parent, Mandant mandant, Wirtschaftsjahr wirtschaftsjahr, DateTime stichtag, long kontoId = 0L, long buchungId = 0L, KamBetriebsModi modus = KamBetriebsModi.Buchung)
        {
            lock (Locker)
            {
                if (Mandants.TryGetValue((mandant != null) ? mandant.Id : wirtschaftsjahr.MandantId, out Dictionary<KamBetriebsModi, Tuple<IApplicationModel, Window>> dict) &&
                    dict.TryGetValue(modus, out Tuple<IApplicationModel, Window> tuple))
                {
                    IApplicationModel ctx = tuple.Item1;
                    ctx.SetArgs(new KamProgArgs(modus) { MandantId = (mandant != null) ? mandant.Id : 0, WirtschaftsjahrId = (wirtschaftsjahr != null) ? wirtschaftsjahr.Id : 0, KontoId = kontoId, BuchungId = buchungId, Stichtag = stichtag });
                    ctx.Activate(tuple.Item2);
                }
                else
                {
                    if (_kontoauszugmanagerUiInitDone == false)
                    {
                        Factory.InitUi(true, "Grau");

                        // wenn per Word aufgerufen, besteht i.d.R. keine Instanz von WpfApplication, die hier aber für die Beendigung des Kontoauszugsmanagers in Threading.Dispatcher.ExitAll...() fehlt
                        if (System.Windows.Application.Current == null)
                        {
                            System.Windows.Application app = new System.Windows.Application();
                            // With OnExplicitShutdown, closing the last window does not shut the
                            // Application down; shutdown is left to explicit calls.
                            app.ShutdownMode = ShutdownMode.OnExplicitShutdown;
                        }

                        Factory.UpdateSettings();
                    }

                    var tstp = new ThreadStartParms(fibuClientService, parent, mandant, wirtschaftsjahr, stichtag, kontoId, buchungId, modus);
                    ShowWindow(tstp);

                    // On the first call, execution continues below and Dispatcher.Run blocks this
                    // thread, still holding the lock, until CloseAllWindows calls ExitAllFrames.
                    // Because C# locks are reentrant, calls arriving on this same thread through
                    // its dispatcher can still enter. Later calls return as soon as their window
                    // is shown.
                    if (_kontoauszugmanagerUiInitDone)
                        return;

                    _kontoauszugmanagerUiInitDone = true;
                    Dispatcher.Run();
                }
            }
        }

        /// <summary>
        /// Bundles Show's arguments into one object to match ShowWindow's object parameter.
        /// </summary>
        sealed class ThreadStartParms
        {
            public FibuClientService FibuClientService { get; }
            public IntPtr Parent { get; }
            public Wirtschaftsjahr Wirtschaftsjahr { get; }
            public DateTime Stichtag { get; }
            public Mandant Mandant { get; }
            public long KontoId { get; }
            public long BuchungId { get; }
            public KamBetriebsModi Modus { get; }

            public ThreadStartParms(FibuClientService fibuClientService, IntPtr parent, Mandant mandant,
                                    Wirtschaftsjahr wirtschaftsjahr, DateTime stichtag, long kontoId,
                                    long buchungId, KamBetriebsModi modus)
            {
                FibuClientService = fibuClientService;
                Parent = parent;
                Mandant = mandant;
                Wirtschaftsjahr = wirtschaftsjahr;
                Stichtag = stichtag;
                KontoId = kontoId;
                BuchungId = buchungId;
                Modus = modus;
            }
        }

        /// <summary>
        /// Silently does nothing when given anything other than ThreadStartParms. The window's
        /// owner is set to the native parent handle, and the Closing and Closed handlers are
        /// attached before any model is built.
        /// </summary>
        static void ShowWindow(object threadStartParms)
        {
            if (!(threadStartParms is ThreadStartParms parms))
                return;

            MainWindow window = Factory.CreateMainWindow();
            IntPtr parent = parms.Parent;
            WindowInteropHelper helper = new WindowInteropHelper(window) { Owner = parent };
            window.Closing += MainWindow_Closing;
            window.Closed += MainWindow_Closed;

            try
            {
                KontoauszugsmanagerDataModel dataModel = new KontoauszugsmanagerDataModel(parms.FibuClientService, parms.Mandant, parms.Wirtschaftsjahr, parms.Stichtag);

                // im KAM 1.0 für WPF-CA Projekt hinzugekommen dieses 3. Konstruktorargument
                var infoModel = new InfoModel("vallalia.onlinekontoauszugmanager", null, true, FileVersionInfo.GetVersionInfo(typeof(Factory).Assembly.Location).FileVersion, Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Properties.Resources.Done);

                // im KAM 1.0 für WPF-CA Projekt haben sich die Argumente der CreateApplicationModel geändert
                IApplicationModel ctx = Factory.CreateApplicationModel(window, window.Dispatcher, dataModel, infoModel, null, false, true,
                                                                        new KamProgArgs(parms.Modus)
                                                                        {
                                                                            MandantId = (parms.Wirtschaftsjahr?.MandantId) ?? parms.Mandant.Id,
                                                                            KontoId = parms.KontoId,
                                                                            BuchungId = parms.BuchungId
                                                                        });

                // Here the key prefers the Wirtschaftsjahr's MandantId and falls back to
                // Mandant.Id. Dictionary.Add throws if this mode is already registered for the
                // mandant.
                if (Mandants.TryGetValue((parms.Wirtschaftsjahr?.MandantId) ?? parms.Mandant.Id, out Dictionary<KamBetriebsModi, Tuple<IApplicationModel, Window>> dict) == false)
                {
                    dict = new Dictionary<KamBetriebsModi, Tuple<IApplicationModel, Window>> { { parms.Modus, new Tuple<IApplicationModel, Window>(ctx, window) } };
                    Mandants.Add((parms.Wirtschaftsjahr?.MandantId) ?? parms.Mandant.Id, dict);
                }
                else
                {
                    dict.Add(parms.Modus, new Tuple<IApplicationModel, Window>(ctx, window));
                }

                dataModel.CollectStatistics(1200, 1);
                window.DataContext = ctx;

                // The window is shown first; LoadWindowSettings then applies the saved size,
                // position and state if any were stored.
                window.Show();

                LoadWindowSettings(window);
            }
            catch (InvalidOperationException ex)
            {
                System.Windows.MessageBox.Show(window, $"Der Kontoauszugmanager konnte für den den Mandanten " +
                                         $"{parms.Mandant?.Bezeichnung} nicht gestartet werden:" + Environment.NewLine + ex.Message,
                                        "Mandant ungültig", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
        }

        /// <summary>
        /// Saves the application model's settings only when DataContext is an IApplicationModel,
        /// then always saves the window geometry.
        /// </summary>
        static void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            MainWindow window = sender as MainWindow;
            if (window?.DataContext is IApplicationModel ctx)
                ctx.SaveSettings();

            SaveWindowSettings(window);
        }

        /// <summary>
        /// Searches every mandant for the entry whose window is the closed one, removes that mode,
        /// and notes the mandant if it now has no modes left. The mandant is removed only after the
        /// foreach, because changing Mandants while enumerating it would throw
        /// InvalidOperationException.
        /// </summary>
        static void MainWindow_Closed(object sender, EventArgs e)
        {
            if (!(sender is Window window))
                return;

            long? key = null;
            foreach (var mandant in Mandants)
            {
                var model = mandant.Value.FirstOrDefault(m => m.Value.Item2.Equals(window));
                // FirstOrDefault on a dictionary returns a default KeyValuePair when nothing
                // matches, so a null Value means no match.
                if (model.Value != null)
                {
                    mandant.Value.Remove(model.Key);
                    if (mandant.Value.Count == 0)
                        key = mandant.Key;

                    break;
                }
            }

            if (key != null)
                Mandants.Remove(key.Value);
        }

        /// <summary>
        /// Saves the Factory settings, then closes every registered window and exits all dispatcher
        /// frames, which ends the Dispatcher.Run started in Show. It always returns true.
        /// </summary>
        public static bool CloseAllWindows()
        {
            if (_kontoauszugmanagerUiExitDone)
                return true;

            Factory.SaveSettigs();
            _kontoauszugmanagerUiExitDone = true;

            // ToList takes a snapshot because each Close raises MainWindow_Closed, which removes
            // entries from Mandants during the loop.
            var windows = Mandants.Values.SelectMany(v => v.Values).ToList();
            foreach (var window in windows)
            {
                // Each Close is run synchronously on that window's own dispatcher, and its
                // exceptions are swallowed so one failing window does not stop the others from
                // closing.
                window.Item2?.Dispatcher.Invoke(DispatcherPriority.Normal, new Action<WindowBase>(o =>
                {
                    try
                    {
                        o.Close();
                    }
                    catch
                    {
                    }
                }), window.Item2);
            }

            Dispatcher.ExitAllFrames();
            return true;
        }

        /// <summary>
        /// Builds a window for Buchung mode from the mandant, wirtschaftsjahr and ZeitraumBis of
        /// maskeManagement, but does not show it and never starts a dispatcher loop. It returns
        /// null both when an existing window was reactivated and when startup failed; only a newly
        /// built window is returned for the caller to show.
        /// </summary>
        public static MainWindow Create(FibuClientService fibuClientService, IntPtr parent, IBuchungBaseManagement maskeManagement, long kontoId=0)
        {
            if (maskeManagement == null)
                throw new ArgumentNullException(nameof(maskeManagement));

            if (maskeManagement.Mandant == null)
                throw new ArgumentException("Kein Mandant definiert.", nameof(maskeManagement));

            if (maskeManagement.Wirtschaftsjahr == null)
                throw new ArgumentException("Kein Wirtschaftsjahr definiert.", nameof(maskeManagement));

            lock (Locker)
            {
                if (Mandants.TryGetValue(maskeManagement.Mandant.Id, out Dictionary<KamBetriebsModi, Tuple<IApplicationModel, Window>> dict) &&
                    dict.TryGetValue(KamBetriebsModi.Buchung, out Tuple<IApplicationModel, Window> tuple))
                {
                    IApplicationModel ctx = tuple.Item1;
                    ctx.SetArgs(new KamProgArgs() { MandantId = maskeManagement.Mandant.Id, WirtschaftsjahrId = maskeManagement.Wirtschaftsjahr.Id, KontoId = kontoId, Stichtag = maskeManagement.ZeitraumBis });
                    ctx.Activate(tuple.Item2);
                    return null;
                }

                if (_kontoauszugmanagerUiInitDone == false)
                {
                    Factory.InitUi(true, "Grau");

                    // wenn per Word aufgerufen, besteht i.d.R. keine Instanz von WpfApplication, die hier aber für die Beendigung des Kontoauszugsmanagers in Threading.Dispatcher.ExitAll...() fehlt
                    if (System.Windows.Application.Current == null)
                    {
                        System.Windows.Application app = new System.Windows.Application();
                        app.ShutdownMode = ShutdownMode.OnExplicitShutdown;
                    }

                    Factory.UpdateSettings();
                }

                MainWindow window = Factory.CreateMainWindow();
                // The helper is created only to set the native owner and is not kept.
                new WindowInteropHelper(window) { Owner = parent };
                window.Closing += MainWindow_Closing;
                window.Closed += MainWindow_Closed;

                try
                {
                    KontoauszugsmanagerDataModel dataModel = new KontoauszugsmanagerDataModel(fibuClientService, maskeManagement);

                    // im KAM 1.0 für WPF-CA Projekt hinzugekommen dieses 3. Konstruktorargument
                    var infoModel = new InfoModel("vallalia.onlinekontoauszugmanager", null, true, FileVersionInfo.GetVersionInfo(typeof(Factory).Assembly.Location).FileVersion, Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Properties.Resources.Done);

                    // im KAM 1.0 für WPF-CA Projekt haben sich die Argumente der CreateApplicationModel geändert
                    IApplicationModel ctx = Factory.CreateApplicationModel(window, window.Dispatcher, dataModel, infoModel, null, false, false, new KamProgArgs() { MandantId = maskeManagement.Mandant.Id, KontoId = kontoId });

                    if (Mandants.TryGetValue(maskeManagement.Mandant.Id, out dict) == false)
                    {
                        dict = new Dictionary<KamBetriebsModi, Tuple<IApplicationModel, Window>> { { KamBetriebsModi.Buchung, new Tuple<IApplicationModel, Window>(ctx, window) } };
                        Mandants.Add(maskeManagement.Mandant.Id, dict);
                    }
                    else
                    {
                        dict.Add(KamBetriebsModi.Buchung, new Tuple<IApplicationModel, Window>(ctx, window));
                    }

                    dataModel.CollectStatistics(1200, 1);

                    window.DataContext = ctx;

                    // After this, a later Show skips UI initialization and returns without
                    // entering Dispatcher.Run.
                    if (_kontoauszugmanagerUiInitDone == false)
                    {
                        _kontoauszugmanagerUiInitDone = true;
                    }

                    return window;
                }
                catch (InvalidOperationException ex)
                {
                    System.Windows.MessageBox.Show(window, "Der Kontoauszugmanager konnte für den den Mandanten \"" + maskeManagement.Mandant.Bezeichnung + "\" nicht gestartet werden:" +
                                        Environment.NewLine + ex.Message, "Mandant ungültig", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }

                // Reached only after the caught exception; the created window is not returned.
                return null;
            }
        }

        /// <summary>
        /// Returns false and leaves the window untouched if either the saved location or the saved
        /// size is all zeros. Because of this, a window that was saved at exactly (0,0) is not
        /// restored. Otherwise it applies the size, shows the window, then applies position, window
        /// state and slider position. An unknown stored state throws ArgumentOutOfRangeException.
        /// </summary>
        public static bool LoadWindowSettings(MainWindow window)
        {
            System.Drawing.Point location = Settings.Default.KamFormLocation;
            System.Drawing.Size size = Settings.Default.KamFormSize;

            if (location == new System.Drawing.Point(0, 0) || size == new System.Drawing.Size(0, 0))
                return false;

            window.Width = size.Width;
            window.Height = size.Height;
            window.Show();

            window.Left = location.X;
            window.Top = location.Y;

            // Translates the WinForms FormWindowState kept in the settings into the matching WPF
            // WindowState.
            switch (Settings.Default.KamFormState)
            {
                case FormWindowState.Normal:
                    window.WindowState = WindowState.Normal;
                    break;
                case FormWindowState.Minimized:
                    window.WindowState = WindowState.Minimized;
                    break;
                case FormWindowState.Maximized:
                    window.WindowState = WindowState.Maximized;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            window.SliderPos = Settings.Default.KamSliderDing;

            return true;
        }

        /// <summary>
        /// Convert.ToInt32 rounds WPF's double coordinates to the nearest integer, with ties going
        /// to even, so 100.5 becomes 100 and 101.5 becomes 102. The WPF state is mapped back to
        /// FormWindowState, and Save persists all values. This method is the counterpart that
        /// LoadWindowSettings reads from.
        /// </summary>
        public static void SaveWindowSettings(MainWindow window)
        {
            Settings.Default.KamFormLocation = new System.Drawing.Point(Convert.ToInt32(window.Left), Convert.ToInt32(window.Top));
            Settings.Default.KamFormSize = new System.Drawing.Size(Convert.ToInt32(window.Width), Convert.ToInt32(window.Height));
            switch (window.WindowState)
            {
                case WindowState.Normal:
                    Settings.Default.KamFormState = FormWindowState.Normal;
                    break;
                case WindowState.Minimized:
                    Settings.Default.KamFormState = FormWindowState.Minimized;
                    break;
                case WindowState.Maximized:
                    Settings.Default.KamFormState = FormWindowState.Maximized;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            Settings.Default.KamSliderDing = window.SliderPos;
            Settings.Default.Save();
        }
    }
}
