using System;
using System.IO;

namespace Vallalia.ApplicationServices.Pro {
    /// <summary>
    /// Start of a desktop program: one per process, disposed when the program ends. It creates the WPF
    /// application object that WPF parts opened from Windows Forms windows need, and shuts it down again.
    /// </summary>
    public sealed class AppStartup : IDisposable {
        private static readonly object sync = new object();
        private static AppStartup instance;

        // System.Windows.Application, when this start created it; kept as object so that the class
        // loads where WPF is not installed.
        private object wpfApplication;

        private AppStartup() {
        }

        public static AppStartup Instance {
            get {
                lock (sync) {
                    if (instance == null)
                        instance = new AppStartup();
                    return instance;
                }
            }
        }

        /// <summary>
        /// Creates the WPF application object (explicit shutdown, so closing a WPF window does not end it)
        /// unless one exists. Where WPF is not installed (Mono), nothing is created and the Windows Forms
        /// windows run without it.
        /// </summary>
        public void InitializeWpfApplication() {
            if (wpfApplication != null)
                return;
            try {
                wpfApplication = WpfApplication.Create();
            } catch (FileNotFoundException) {
            } catch (TypeLoadException) {
            }
        }

        public void Dispose() {
            lock (sync) {
                if (wpfApplication != null) {
                    WpfApplication.Shutdown(wpfApplication);
                    wpfApplication = null;
                }
                if (instance == this)
                    instance = null;
            }
        }

        private static class WpfApplication {
            internal static object Create() {
                if (System.Windows.Application.Current != null)
                    return null;
                return new System.Windows.Application { ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown };
            }

            internal static void Shutdown(object application) {
                ((System.Windows.Application)application).Shutdown();
            }
        }
    }
}
