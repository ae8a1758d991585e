namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Properties
{
    /// <summary>
    /// User settings of the bank statement window (read and written by OptionsModel): statement number
    /// display, skipping finished postings, saving from the booking mask, and local statement files.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        // Set after Factory.UpdateSettings took the settings of an earlier version over
        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool SettingsNeedUpdate
        {
            get { return (bool)this["SettingsNeedUpdate"]; }
            set { this["SettingsNeedUpdate"] = value; }
        }

        // guess: the statement number is shown by default
        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool AuszugnummerAnzeigen
        {
            get { return (bool)this["AuszugnummerAnzeigen"]; }
            set { this["AuszugnummerAnzeigen"] = value; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool FertigeBuchungenUeberspringen
        {
            get { return (bool)this["FertigeBuchungenUeberspringen"]; }
            set { this["FertigeBuchungenUeberspringen"] = value; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool SpeichernAusFibuSofortSpeichern
        {
            get { return (bool)this["SpeichernAusFibuSofortSpeichern"]; }
            set { this["SpeichernAusFibuSofortSpeichern"] = value; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool LokaleKontoauszugsdateien
        {
            get { return (bool)this["LokaleKontoauszugsdateien"]; }
            set { this["LokaleKontoauszugsdateien"] = value; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("")]
        public string LokaleKontoauszugsdateienFolder
        {
            get { return (string)this["LokaleKontoauszugsdateienFolder"]; }
            set { this["LokaleKontoauszugsdateienFolder"] = value; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool LokaleKontoauszugsdateienMandantenFolder
        {
            get { return (bool)this["LokaleKontoauszugsdateienMandantenFolder"]; }
            set { this["LokaleKontoauszugsdateienMandantenFolder"] = value; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool ControlsVertauschen
        {
            get { return (bool)this["ControlsVertauschen"]; }
            set { this["ControlsVertauschen"] = value; }
        }
    }
}
