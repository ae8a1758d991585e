namespace vallalia.workflow3online {
    using System;
    using Vallalia.Applications;
    using Vallalia.Common.OsTools.Io;
    using Vallalia.Data;
    using Vallalia.Data.Online;
    using Vallalia.Web;

    /// <summary>
    /// Start des vallalia.onlineworkflow: Protokoll, Einstellungen, Anmeldedaten des Portal-Clients und Online-Sitzung.
    /// </summary>
    internal static partial class Program {

        private static void Run(string[] args) {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;
            StartLogging();
            try {
                VallaliaSettingsProviderBase.Init("vallalia.workflow3online");
                UpdateSettings();

                // Die Anmeldedaten kommen vom Portal-Client; fehlen sie, endet das Programm ohne Meldung (wie die Online-Fibu).
                AspEnvironment env = AspEnvironment.Current;
                if (!env.IsComplete) {
                    return;
                }

                _app = new App();
                _applicationModel = ApplicationModel.Register(ApplicationScenario.Online);
                using (var dataFactory = new OnlineDataFactory(_applicationModel, env)) {
                    DataFactoryRegistrar.Register(dataFactory);
                    OnlineSession.Register();
                    try {
                        // Das Hauptfenster des Workflows ist nicht Teil des ersten Commits: der Start endet nach der Anmeldung.
                    } finally {
                        OnlineSession.Destroy();
                    }
                }
            } finally {
                StopLogging();
            }
        }
    }
}
