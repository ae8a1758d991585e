namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Properties
{
    /// <summary>
    /// Application settings of the account sheet: the help file. Not in the first commit; written
    /// from its caller (ApplicationModel.ShowHelp).
    /// </summary>
    internal sealed class AppSettings : global::System.Configuration.ApplicationSettingsBase
    {
        private static AppSettings defaultInstance = (AppSettings)global::System.Configuration.ApplicationSettingsBase.Synchronized(new AppSettings());

        public static AppSettings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>The help file; a relative path is taken from the program folder.</summary>
        [global::System.Configuration.ApplicationScopedSetting()]
        [global::System.Configuration.DefaultSettingValue("Kontenblatt.chm")] // guess: the help file name
        public string OnlineHelp
        {
            get { return (string)this["OnlineHelp"]; }
        }
    }
}
