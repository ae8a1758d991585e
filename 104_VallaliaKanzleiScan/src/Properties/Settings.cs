namespace Vallalia.Kanzlei.Scan.Properties
{
    /// <summary>
    /// User settings of the batch scan (document folder, wizard start), written from
    /// DocumentAllocPropertyDialog and DocumentAllocWindow in place of the missing generated
    /// Settings.Designer.cs. The defaults are guesses: no folder, the wizard does not stop after one task.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DocumentPath
        {
            get { return ((string)(this["DocumentPath"])); }
            set { this["DocumentPath"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoStartWizard
        {
            get { return ((bool)(this["AutoStartWizard"])); }
            set { this["AutoStartWizard"] = value; }
        }
    }
}
