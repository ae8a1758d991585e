using System;
using System.Diagnostics;
using System.Windows.Threading;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Models;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Interfaces;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Properties;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib
{
    /// <summary>
    /// Entry of the statement manager for its hosts: 068 KontoauszugsmanagerWindowManager (own WPF
    /// window), 068 KAMForm and FormsControl (hosted in a WinForms form). The first commit has no
    /// such class: written from those callers.
    /// </summary>
    public static class Factory
    {
        private static bool _uiInitDone;

        /// <summary>
        /// True when the statement manager runs inside the bookkeeping program's windows.
        /// </summary>
        public static bool Embedded { get; private set; }

        public static string ThemeName { get; private set; }

        /// <summary>
        /// Once per process: notes how the UI is hosted and the colour theme asked for (the common
        /// options offer one theme, so the name is only kept).
        /// </summary>
        public static void InitUi(bool embedded, string themeName)
        {
            if (_uiInitDone) return;
            _uiInitDone = true;
            Embedded = embedded;
            ThemeName = themeName;
            Trace.TraceInformation($"KAM UI init (embedded: {embedded}, theme: {themeName})");
        }

        /// <summary>
        /// Start of a hosted statement manager (FormsControl): UI and settings.
        /// </summary>
        public static void Start(bool embedded)
        {
            // guess: the hosted control uses the same theme as the bookkeeping's own window
            InitUi(embedded, "Grau");
            UpdateSettings();
        }

        /// <summary>
        /// Takes the user settings of an earlier installed version over, once.
        /// </summary>
        public static void UpdateSettings()
        {
            if (!Settings.Default.SettingsNeedUpdate) return;
            Settings.Default.Upgrade();
            Settings.Default.SettingsNeedUpdate = false;
        }

        public static void SaveSettigs()
        {
            Settings.Default.Save();
        }

        public static MainWindow CreateMainWindow() => new MainWindow();

        /// <summary>
        /// Whether the user reads statement files from a local folder (options), and that folder;
        /// with a sub folder per client number where the options say so.
        /// Caller: 068 KontoauszugsmanagerDataModel.OffeneKamBuchungen (uploads them first).
        /// </summary>
        public static bool GetLokalStaUploadSettings(int mandantNummer, out string folder)
        {
            folder = OptionsModel.GetLokaleKontoauszugsdateienFolder();
            if (Settings.Default.LokaleKontoauszugsdateienMandantenFolder)
                folder = System.IO.Path.Combine(folder, mandantNummer.ToString(System.Globalization.CultureInfo.InvariantCulture));
            return Settings.Default.LokaleKontoauszugsdateien;
        }

        /// <summary>
        /// The model of one statement manager window. owner is null when hosted in a WinForms form;
        /// formsOwner gives the owner of the booking's WinForms dialogs; silent suppresses messages;
        /// standalone books through the data model instead of a booking mask beside the window.
        /// </summary>
        public static IApplicationModel CreateApplicationModel(WindowBaseExt owner, Dispatcher dispatcher, IDataModel dataModel, InfoModel info,
            Func<System.Windows.Forms.IWin32Window> formsOwner, bool silent, bool standalone = false, KamProgArgs args = null)
        {
            return new ApplicationModel(owner, dispatcher, dataModel, info, formsOwner, silent, standalone, args);
        }
    }
}
