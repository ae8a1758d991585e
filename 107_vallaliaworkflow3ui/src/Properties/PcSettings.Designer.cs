namespace vallalia.workflow3.ui.Properties
{
    using System;
    using System.Configuration;
    using System.Diagnostics;
    using Vallalia.Common.OsTools.Io;

    /// <summary>
    /// The settings of the workflow screens that belong to this PC: the preview window's place,
    /// the last folder a document was saved to and the size of the scan previews.
    /// </summary>
    [SettingsProvider(typeof(VallaliaPcSettingsProvider))]
    internal sealed class PcSettings : ApplicationSettingsBase
    {
        private static PcSettings defaultInstance = (PcSettings)Synchronized(new PcSettings());

        private PcSettings()
        {
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Default.Save();
        }

        public static PcSettings Default => defaultInstance;

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("False")]
        public bool PreviewDetached
        {
            get => (bool)this["PreviewDetached"];
            set => this["PreviewDetached"] = value;
        }

        /// <summary>
        /// The folder the last TORDEREL ZIP was saved in (Fibu.Datevven); empty: the desktop.
        /// </summary>
        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string TorderelExportDir
        {
            get => (string)this["TorderelExportDir"];
            set => this["TorderelExportDir"] = value;
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("")]
        public string LastSaveAsFolder
        {
            get => (string)this["LastSaveAsFolder"];
            set => this["LastSaveAsFolder"] = value;
        }

        [UserScopedSetting]
        [DebuggerNonUserCode]
        [DefaultSettingValue("200")]
        public double ScanPreviewSize
        {
            get => (double)this["ScanPreviewSize"];
            set => this["ScanPreviewSize"] = value;
        }
    }
}
