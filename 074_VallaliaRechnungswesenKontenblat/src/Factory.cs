using System.Windows;
using Vallalia.Common.Ui.Models;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Properties;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib
{
    /// <summary>
    /// Sets up the account sheet program and builds its window and application model. The first
    /// commit has no such class: written from its caller 068 KontoblattWindowManager.
    /// </summary>
    public static class Factory
    {
        /// <summary>
        /// Once per process, before the first window. guess: the flag makes the windows keep their
        /// size and position (Common.Ui's PcSettings persistor).
        /// </summary>
        public static void InitUi(bool useWindowSettings)
        {
            if (useWindowSettings && Vallalia.Common.Ui.Main.WindowSettingsPersistor == null)
            {
                Vallalia.Common.Ui.Main.WindowSettingsPersistor = new PcSettingsWindowSettingsPersistor();
            }
        }

        /// <summary>
        /// Takes the user settings (favourites, last used accounts, sort) over from an earlier
        /// install, once.
        /// </summary>
        public static void UpdateSettings()
        {
            if (!Settings.Default.SettingsNeedUpdate)
            {
                return;
            }
            Settings.Default.Upgrade();
            Settings.Default.SettingsNeedUpdate = false;
        }

        public static MainWindow CreateMainWindow()
        {
            return new MainWindow();
        }

        /// <summary>
        /// The application model of the window. args are switch/value pairs: /z the business year id,
        /// /kid the account id, /eid the booking (entry) id; with an account the sheet opens it once the
        /// window is loaded.
        /// </summary>
        /// <param name="owner">guess: the window the sheet belongs to (null: none).</param>
        public static IApplicationModel CreateApplicationModel(MainWindow window, IDataModel dataModel, InfoModel infoModel, Window owner, params string[] args)
        {
            var app = new ApplicationModel(window, dataModel, infoModel, args);
            if (owner != null)
            {
                window.Owner = owner;
            }

            long zeitraumId = ArgValue(args, "/z");
            long kontoId = ArgValue(args, "/kid");
            long erfassungsId = ArgValue(args, "/eid");
            if (kontoId != 0)
            {
                RoutedEventHandler loaded = null;
                loaded = (s, e) =>
                {
                    window.Loaded -= loaded;
                    app.ShowKonto(zeitraumId, null, null, null, 0, kontoId, 0, erfassungsId, 0);
                };
                window.Loaded += loaded;
            }
            return app;
        }

        /// <summary>
        /// The number after the switch, 0 when the switch is missing or its value is no number.
        /// </summary>
        internal static long ArgValue(string[] args, string name)
        {
            if (args == null)
            {
                return 0;
            }
            for (int i = 0; i < args.Length - 1; i++)
            {
                if (string.Equals(args[i], name, System.StringComparison.OrdinalIgnoreCase) && long.TryParse(args[i + 1], out long value))
                {
                    return value;
                }
            }
            return 0;
        }
    }
}
