namespace vallalia.workflow3online.Properties {
    using System;
    using System.Configuration;
    using System.Diagnostics;
    using Vallalia.Common.OsTools.Io;

    /// <summary>
    /// Benutzereinstellungen des vallalia.onlineworkflow; SettingsNeedUpdate ist in einem neuen Speicher true,
    /// damit Program.UpdateSettings die Einstellungen einer früheren Installation einmal übernimmt.
    /// </summary>
    [SettingsProvider(typeof(VallaliaSettingsProvider))]
    internal sealed class Settings : ApplicationSettingsBase {

        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        private Settings() {
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Default.Save();
        }

        public static Settings Default => defaultInstance;

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("True")]
        public bool SettingsNeedUpdate {
            get => (bool)this["SettingsNeedUpdate"];
            set => this["SettingsNeedUpdate"] = value;
        }
    }
}
