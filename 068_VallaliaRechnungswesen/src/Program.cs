using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Vallalia.Applications;
using Vallalia.ApplicationServices;
using Vallalia.ApplicationServices.Pro;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Compression;
using Vallalia.Data;
using Vallalia.Data.Online;
using Vallalia.Web;

namespace Vallalia.Rechnungswesen {
	/// <summary>
	/// Entry point. Every start variant shares one data factory and one online session per process.
	/// </summary>
	internal static class Program {
		[STAThread]
		private static void Main(string[] args) {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Both hooks route unhandled errors to the common error dialog. If that dialog itself
            // throws, a plain message box is shown instead.
            Application.ThreadException += Application_ThreadException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            try {
                using (var appStartup = AppStartup.Instance) {
                    Run(args, appStartup);
                }
            } catch (Exception ex) {
                MessageBox.Show(ex.ToString(), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		}

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e) {
            Exception ex = e.ExceptionObject as Exception;
            // ExceptionObject can be a non-Exception object; such values are ignored.
            if (ex != null)
                try {
                    ShowUnhandledError(ex);
                } catch {
                    MessageBox.Show(ex.Formatted());
                }
        }

        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e) {
            try {
                ShowUnhandledError(e.Exception);
            } catch {
                MessageBox.Show(e.Exception.Formatted());
            }
        }

        private static void ShowUnhandledError(Exception ex) {
            ClientExceptionHelper.ShowError(null, ex);
        }

        private static void Run(string[] args, AppStartup startup) {
            try {
                Vallalia.Common.OsTools.Io.VallaliaSettingsProviderBase.Init("Vallalia.FibuClient");
                AspEnvironment env = AspEnvironment.FromEnvironment();
                // An incomplete environment ends the program silently, with no message.
                if (!env.IsComplete) {
                    return;
                }

                var activateComponent = 0;
                // The last valid "/p:" argument wins. A value that fails to parse sets the
                // component back to 0, which is the default bookkeeping window. Example: "/p:2"
                // selects payments-only mode.
                foreach (string arg in args){
                    if (arg.StartsWith("/p:", StringComparison.OrdinalIgnoreCase)) {
                        int.TryParse(arg.Substring("/p:".Length), out activateComponent);
                    }
                }
               
                // Runs before any window is created, so WPF parts opened later find an application
                // object.
                startup?.InitializeWpfApplication();

                var applicationModel = DefaultApplicationModel.Register(ApplicationScenario.Client);
                using (var df = new OnlineDataFactory(applicationModel, env)) {
                    DataFactoryRegistrar.Register(df);

                    string applicationTitle;
                    switch (activateComponent) {
                        case 1:
                            applicationTitle = "vallalia.onlinekasse";
                            break;
                        case 2:
                            applicationTitle = "vallalia.zahlungsverkehr";
                            break;
                        default:
                            applicationTitle = "vallalia.onlinefibu";
                            break;
                    }

                    // The instance key is Base64 of "title|advisor|user". So the same user can run
                    // cash book, payments and bookkeeping side by side, but only one copy of each.
                    using (var instance = new SingleInstanceManager(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(string.Concat(applicationTitle, "|", env.Berater, "|", env.User))))) {
                        if (instance.IsFirstInstance) {
                            Vallalia.Data.Online.OnlineSession.Register();
                            // Set only in the first instance, before any form opens, so print
                            // previews use fixed page defaults rather than the printer's.
                            C1.C1Preview.C1PrintDocument.UsePrinterForDefaultPageSettings = false;
                            ToolStripManager.Renderer = new Vallalia.Common.Controls.VallaliaToolStripRenderer();

                            if (activateComponent == 1) {
                                KasseMainForm kassenForm = new KasseMainForm(env);
                                instance.ApplicationMessageReceived += kassenForm.OnApplicationMessageReceived;
                                Application.Run(kassenForm);
                            } else {
                                var form = new MainForm(env, activateComponent == 2);
                                instance.ApplicationMessageReceived += form.OnApplicationMessageReceived;
                                Application.Run(form);
                            }
                            // Runs only after the message loop has ended normally. If
                            // Application.Run throws, the session is not destroyed.
                            Vallalia.Data.Online.OnlineSession.Destroy();
                        } else {
                            // A second start hands over to the running copy and exits without
                            // opening a window.
                            instance.ActivateFirstInstance();
                        }
                    }
                }
            } catch (Exception ex) {
                ClientExceptionHelper.ShowError(null, ex);
            }
		}
	}
}
