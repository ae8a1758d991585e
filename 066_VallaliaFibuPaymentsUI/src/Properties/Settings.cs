namespace Vallalia.Fibu.Payments.UI.Properties
{
    /// <summary>
    /// User settings of the payments: the folder the SEPA files go to when an account names none
    /// (empty: each paying account's own export folder).
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("")]
        public string DefaultSepaExportPath
        {
            get { return (string)this["DefaultSepaExportPath"]; }
            set { this["DefaultSepaExportPath"] = value; }
        }
    }
}
