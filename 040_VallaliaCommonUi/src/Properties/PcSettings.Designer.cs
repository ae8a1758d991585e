namespace Vallalia.Common.Ui.Properties
{
    using System.Configuration;
    using System;
    using System.CodeDom.Compiler;
    using System.Runtime.CompilerServices;
    using Vallalia.Common.OsTools.Io;
    using System.Diagnostics;

    #region Properties

    [SettingsProvider(typeof(VallaliaPcSettingsProvider))]
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.3.0.0")]
    internal sealed class PcSettings : ApplicationSettingsBase
    {
        private PcSettings()
        {
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Default.Save();
        }

        public static PcSettings Default => defaultInstance;

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string LastThemeDir
        {
            get => (string)this["LastThemeDir"];
            set => this["LastThemeDir"] = value;
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string WindowSettings
        {
            get => (string)this["WindowSettings"];
            set => this["WindowSettings"] = value;
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("Default")]
        public string ThemeName
        {
            get => (string)this["ThemeName"];
            set => this["ThemeName"] = value;
        }

        private static PcSettings defaultInstance = (PcSettings)Synchronized(new PcSettings());
    }

    #endregion

}
