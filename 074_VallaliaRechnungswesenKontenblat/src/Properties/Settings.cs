namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Properties
{
    /// <summary>
    /// User settings of the account sheet: favourites and last used accounts (JSON), the sort of
    /// the booking list and the confirmations the user switched off.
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
        public string Favorites
        {
            get { return (string)this["Favorites"]; }
            set { this["Favorites"] = value; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("")]
        public string LastUsed
        {
            get { return (string)this["LastUsed"]; }
            set { this["LastUsed"] = value; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool SollUndHabenZusammenSortieren
        {
            get { return (bool)this["SollUndHabenZusammenSortieren"]; }
            set { this["SollUndHabenZusammenSortieren"] = value; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool SortAscending
        {
            get { return (bool)this["SortAscending"]; }
            set { this["SortAscending"] = value; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("")]
        public string SortColumn
        {
            get { return (string)this["SortColumn"]; }
            set { this["SortColumn"] = value; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("False")]
        public bool AbstimmenNoRemoveConfirmation
        {
            get { return (bool)this["AbstimmenNoRemoveConfirmation"]; }
            set { this["AbstimmenNoRemoveConfirmation"] = value; }
        }

        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("True")]
        public bool SettingsNeedUpdate
        {
            get { return (bool)this["SettingsNeedUpdate"]; }
            set { this["SettingsNeedUpdate"] = value; }
        }
    }
}
