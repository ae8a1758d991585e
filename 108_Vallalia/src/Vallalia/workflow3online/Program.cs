namespace vallalia.workflow3online {
    using System;
    using System.Windows;
    using Vallalia.Applications;
    using Vallalia.Common.Ui;
    using Vallalia.Common.OsTools.Io;
    using Vallalia.Data;
    using Vallalia.Data.Online;
    using Vallalia.Web;
    using Vallalia.Workflow;
    using vallalia.workflow3.ui.Controls;
    using vallalia.workflow3.ui.Models;
    using vallalia.workflow3online.Dialogs;
    using vallalia.workflow3online.Models;

    /// <summary>
    /// Start des vallalia.onlineworkflow: Protokoll, Einstellungen, Anmeldedaten des Portal-Clients, Online-Sitzung,
    /// Mandantenauswahl und Hauptfenster des Workflows.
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
                        using (var client = WorkflowServiceClient.Create(env, true)) {
                            var mandanten = client.LoadMandanten(out IWorkflowUser user);
                            if (mandanten.Count == 0) {
                                ShowMissingMandantenRights();
                                return;
                            }
                            // Erst das Hauptfenster beendet die Anwendung, nicht schon die Mandantenauswahl.
                            _app.ShutdownMode = ShutdownMode.OnExplicitShutdown;
                            var chooser = new MandantChooserDialog();
                            var chooserModel = new MandantChooserModel(user.Firmen, mandanten, () => chooser.DialogResult = true, () => chooser.DialogResult = false);
                            chooser.DataContext = chooserModel;
                            if (chooser.ShowDialog() != true) {
                                return;
                            }
                            // Die Benutzerliste, die DataModel als Erstes lädt, gilt für die gewählte Firma.
                            client.CurrentFirma = chooserModel.SelectedFirma;
                            using (var dataModel = new DataModel(client, chooserModel.SelectedMandant, chooserModel.SelectedFirma)) {
                                var window = new WindowBase { Title = "vallalia.onlineworkflow" };
                                var mainWindow = new MainWindowControl {
                                    DataContext = new WorkflowModel {
                                        SystemModel = new SystemModel(_app.Dispatcher, window, dataModel),
                                        ParentWindow = window,
                                        Mandanten = dataModel.LoadMandanten(DateTime.MinValue, DateTime.MaxValue)
                                    }
                                };
                                window.Content = mainWindow;
                                window.Closing += (sender, e) => mainWindow.Closing();
                                _app.ShutdownMode = ShutdownMode.OnMainWindowClose;
                                _app.Run(window);
                            }
                        }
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
