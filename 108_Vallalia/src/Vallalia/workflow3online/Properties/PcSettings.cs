namespace vallalia.workflow3online.Properties {
    using System;
    using System.Configuration;
    using Vallalia.Common.OsTools.Io;

    /// <summary>
    /// Einstellungen des vallalia.onlineworkflow, die zu diesem PC gehören (beim Start nur übernommen).
    /// </summary>
    [SettingsProvider(typeof(VallaliaPcSettingsProvider))]
    internal sealed class PcSettings : ApplicationSettingsBase {

        private static PcSettings defaultInstance = (PcSettings)Synchronized(new PcSettings());

        private PcSettings() {
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Default.Save();
        }

        public static PcSettings Default => defaultInstance;
    }
}
