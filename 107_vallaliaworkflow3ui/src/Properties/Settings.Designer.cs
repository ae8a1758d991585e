namespace vallalia.workflow3.ui.Properties
{
    using System;
    using System.Configuration;
    using System.Diagnostics;
    using Vallalia.Common.OsTools.Io;

    /// <summary>
    /// The user's settings of the workflow screens. SettingsNeedUpdate is true in a fresh store, so
    /// Factory.UpgradeSettings pulls the settings of an earlier install forward once.
    /// </summary>
    [SettingsProvider(typeof(VallaliaSettingsProvider))]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        private Settings()
        {
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Default.Save();
        }

        public static Settings Default => defaultInstance;

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("True")]
        public bool SettingsNeedUpdate
        {
            get => (bool)this["SettingsNeedUpdate"];
            set => this["SettingsNeedUpdate"] = value;
        }

        /// <summary>
        /// How a new document uses voucher positions (WorkflowItemModel made from a file).
        /// </summary>
        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("KeinePositionen")] // guess: a new document starts without positions
        public Vallalia.BelegPositionenVerwendung StandardBelegPositionenVerwendung
        {
            get => (Vallalia.BelegPositionenVerwendung)this["StandardBelegPositionenVerwendung"];
            set => this["StandardBelegPositionenVerwendung"] = value;
        }
    }
}
