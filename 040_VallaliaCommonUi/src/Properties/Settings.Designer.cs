namespace Vallalia.Common.Ui.Properties
{
    using System.Configuration;
    using System;
    using System.CodeDom.Compiler;
    using System.Runtime.CompilerServices;
    using Vallalia.Common.OsTools.Io;
    using System.Diagnostics;

    #region Properties

    [SettingsProvider(typeof(VallaliaSettingsProvider))]
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private Settings()
        {
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Default.Save();

            if (!SettingsNeedUpdate)
            {
                return;
            }

            Upgrade();
            PcSettings.Default.Upgrade();
            SettingsNeedUpdate = false;
        }

        public static Settings Default => defaultInstance;

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string UserThemes
        {
            get => (string)this["UserThemes"];
            set => this["UserThemes"] = value;
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("0")]
        public int TipsAndTricksNext
        {
            get => (int)this["TipsAndTricksNext"];
            set => this["TipsAndTricksNext"] = value;
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("False")]
        public bool AutoQueryButtons
        {
            get => (bool)this["AutoQueryButtons"];
            set => this["AutoQueryButtons"] = value;
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("True")]
        public bool PreviewShowDocumentsFooter
        {
            get => (bool)this["PreviewShowDocumentsFooter"];
            set => this["PreviewShowDocumentsFooter"] = value;
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("True")]
        public bool SettingsNeedUpdate
        {
            get => (bool)this["SettingsNeedUpdate"];
            set => this["SettingsNeedUpdate"] = value;
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("False")]
        public bool BuchhalterischeDezimalstellen
        {
            get => (bool)this["BuchhalterischeDezimalstellen"];
            set => this["BuchhalterischeDezimalstellen"] = value;
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("True")]
        public bool BuchungFelderAutoSelect
        {
            get => (bool)this["BuchungFelderAutoSelect"];
            set => this["BuchungFelderAutoSelect"] = value;
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("False")]
        public bool WenigerRueckfrageDialoge
        {
            get => (bool)this["WenigerRueckfrageDialoge"];
            set => this["WenigerRueckfrageDialoge"] = value;
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("False")]
        public bool NeoMsgBox
        {
            get => (bool)this["NeoMsgBox"];
            set => this["NeoMsgBox"] = value;
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string RegexZwischenablage
        {
            get => (string)this["RegexZwischenablage"];
            set => this["RegexZwischenablage"] = value;
        }

        private static Settings defaultInstance = (Settings)Synchronized(new Settings());
    }

    #endregion

}
