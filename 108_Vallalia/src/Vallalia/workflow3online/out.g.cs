namespace vallalia.workflow3online {
    public sealed partial class App : System.Windows.Application {
    }
}

namespace vallalia.workflow3online {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Vallalia.ComponentModel;
    using DrariRia;
    using Vallalia.Windows.Input;
    using Vallalia.Workflow;
    using vallalia.workflow3;
    using System.ComponentModel;
    	
    internal sealed class MandantChooserModel : PropertyChangedNotifierObject {
        
        private ICollectionView mandantView;
        
        private WorkflowFirma selectedFirma;
        
        private Mandant selectedMandant;
        
        internal MandantChooserModel(ICollection<WorkflowFirma> firmen, IList<Mandant> mandanten, Action ok, Action cancel) {
            this.Firmen = firmen;
            selectedFirma = firmen.FirstOrDefault(x => x.IsStandard)
                   ?? firmen.First();

            this.Mandanten = mandanten;
            mandantView = System.Windows.Data.CollectionViewSource.GetDefaultView(mandanten);
            mandantView.Filter = FilterMandanten;
            this.OkCommand = new ActionCommand(ok, () => this.selectedMandant != null && selectedFirma != null);
            this.CancelCommand = new ActionCommand(cancel, null);
        }
        
        private bool FilterMandanten(object obj) {
            if (selectedFirma == null) {
                return false;
            }
            if (obj is not Mandant mandant) {
                return false;
            }
            return mandant.Firmen.IsAktiv(selectedFirma.Id);
        }
        
        public ICollection<WorkflowFirma> Firmen {
            get;
        }
        
        public IList<Mandant> Mandanten {
            get;
        }
        
        public ActionCommand OkCommand {
            get;
        }
        
        public ActionCommand CancelCommand {
            get;
        }
        
        public Mandant SelectedMandant {
            get {
                return this.selectedMandant;
            }
            set {
                if (this.SetProperty(ref this.selectedMandant, value, nameof(this.SelectedMandant))) {
                    this.OkCommand.RaiseCanExecuteChanged();
                }
            }
        }
        
        public WorkflowFirma SelectedFirma {
            get {
                return this.selectedFirma;
            }
            set {
                if (this.SetProperty(ref this.selectedFirma, value, nameof(this.SelectedFirma))) {
                    this.mandantView.Refresh();
                    this.OkCommand.RaiseCanExecuteChanged();
                }
            }
        }
        
        public bool MultipleFirmen => this.Firmen.Count > 1;
    }
}

namespace vallalia.workflow3online {
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Windows;
    using System.Xml.Serialization;
    using System.Data.Common;
    using Vallalia;
    using Vallalia.Common.ApplicationServices;
    using Vallalia.Common.ApplicationServices.Controls;
    using Vallalia.Common.OsTools;
    using Vallalia.Common.OsTools.Diagnostics;
    using Vallalia.Common.OsTools.Io;
    using Vallalia.Diagnostics;
    using Vallalia.Common.Ui;
    using Vallalia.Common.Ui.Dialogs;
    using Vallalia.Database;
    using Vallalia.Fibu;
    using Vallalia.Fibu.BankImp;
    using Vallalia.Fibu.Posting;
    using Vallalia.Lizenz;
    using DrariRia;
    using Vallalia.Web;
    using vallalia.workflow3;
    using vallalia.workflow3.ui.Models;
    	
    internal static partial class Program {
        
        private static LogFileTraceListener _traceListener;
        
        private static ApplicationModel _applicationModel;
        
        private static App _app;
        
        [STAThread]
        private static void Main(params string[] args) {
            try {
                Run(args);
            } catch (Exception error) {
                MessageBox.Show(error.ToString(), "vallalia.onlineworkflow", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        
        private static void UpdateSettings() {
            vallalia.workflow3.ui.Factory.UpgradeSettings();
            if ((global::vallalia.workflow3online.Properties.Settings.Default.SettingsNeedUpdate == false)) {
                return;
            }
            global::vallalia.workflow3online.Properties.PcSettings.Default.Upgrade();
            global::vallalia.workflow3online.Properties.Settings.Default.Upgrade();
            global::vallalia.workflow3online.Properties.Settings.Default.SettingsNeedUpdate = false;
        }
        
        private static void StopLogging() {
            _traceListener?.Close();
        }
        
        private static void StartLogging() {
            _traceListener = ClientLogfileTraceListener.Create();
        }
        
        private static void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs exceptionArgs) {
            try {
                Splashscreen.HideScreen();
            } catch (Exception hideError) {
                DiagnosticsExtensions.TraceException(null, "CurrentDomainUnhandledException::Splashscreen ist abgestützt", hideError);
            }
            if ((exceptionArgs.ExceptionObject is Exception error)) {
                DiagnosticsExtensions.TraceException(null, "CurrentDomainUnhandledException", error);
                MessageBox.Show(null, $"Es ist ein Programmfehler aufgetreten, der bisher nicht vorhergesehen wurde:\r\n{error}\r\n" + "Das Programm wird sich jetzt beenden.\r\n" + "Bitte kontaktieren Sie die Hotline, wenn dieses Problem fortbesteht.", "Unbehandelter Programmfehler", MessageBoxButton.OK, MessageBoxImage.Hand);
            } else if ((exceptionArgs.ExceptionObject != null)) {
                Trace.TraceError($"ex: Unhandled Exception: {exceptionArgs.ExceptionObject.GetType()}");
                MessageBox.Show(null, $"Es ist ein Programmfehler aufgetreten, der bisher nicht vorhergesehen wurde:\r\n{exceptionArgs.ExceptionObject.GetType()}\r\n" + "Das Programm wird sich jetzt beenden.\r\nBitte kontaktieren Sie die Hotline, wenn dieses Problem fortbesteht.", "Unbehandelter Programmfehler", MessageBoxButton.OK, MessageBoxImage.Hand);
            } else {
                Trace.TraceError("ex: Unhandled Exception");
                MessageBox.Show(null, "Es ist ein Programmfehler aufgetreten, der bisher nicht vorhergesehen wurde.\r\n" + "Das Programm wird sich jetzt beenden.\r\nBitte kontaktieren Sie die Hotline, wenn dieses Problem fortbesteht.", "Unbehandelter Programmfehler", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            Trace.Flush();
            Environment.Exit(-1);
        }
        
        internal static void ShowMissingMandantenRights() {
            MessageBox.Show("Ihnen wurden keine Mandanten mit der Berechtigung zum Start des vallalia.onlineworkflow zugewiesen.\r\n" + "Darüber hinaus muss in den Mandanten ein aktuelles Wirtschaftsjahr (Finanzbuchhaltung) existieren,\r\n" + "welches in den eingestellten Zeitraum fällt.", "Fehlende Rechte", MessageBoxButton.OK, MessageBoxImage.Hand);
        }
    }
}

namespace vallalia.workflow3online.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.8.1.0")]
    internal sealed class AppSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static AppSettings defaultInstance = ((AppSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new AppSettings())));
        
        private AppSettings() {
            System.AppDomain.CurrentDomain.ProcessExit += new System.EventHandler((s, e) => Default.Save());
        }
        
        public static AppSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SoftwareRenderingAlways {
            get {
                return ((bool)(this["SoftwareRenderingAlways"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        public int MaxLogAgeDays {
            get {
                return ((int)(this["MaxLogAgeDays"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("vallalia.workflow3online.chm")]
        public string OnlineHelp {
            get {
                return ((string)(this["OnlineHelp"]));
            }
        }
    }
}
