/*
 * Before InstallUtil performs the install step, this installer ends every running process named
 * mstsc, then lets the base install continue. Each attempt is written to both Trace and the
 * install context log. The components container created in the constructor is disposed only on a
 * managed dispose.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;

namespace Vallalia.RegisterDirectServices
{
    /// <summary>
    /// Testklasse für InstallUtil
    /// https://msdn.microsoft.com/de-de/library/zt39148a(v=vs.110).aspx
    /// </summary>
    [RunInstaller(true)]
    public class InstallerDirectServices : Installer
    {
        private IContainer components;

        public InstallerDirectServices()
        {
            InitializeComponent();
        }

        protected override void OnBeforeInstall(IDictionary savedState)
        {
            // The processes are ended before base.OnBeforeInstall, so BeforeInstall event handlers
            // only run afterwards.
            KillMstscProcesses();

            base.OnBeforeInstall(savedState);
        }

        private void KillMstscProcesses()
        {
            Trace.TraceInformation("Prüfung auf laufenden mstsc.exe Prozess.");

            foreach (Process proc in Process.GetProcesses())
            {
                // ProcessName carries no ".exe" extension, and == compares it case-sensitively.
                if (proc.ProcessName == "mstsc")
                    try
                    {
                        var msg = string.Format("Der Prozess mit der Id:{0} und Name:{1} wird beendet.", proc.Id, proc.ProcessName);
                        Trace.TraceWarning(msg);
                        Context.LogMessage(msg);

                        proc.Kill();
                        // Kill only requests termination; waiting makes sure the process has ended
                        // before the next one is checked.
                        proc.WaitForExit();
                    }
                    catch (Exception ex)
                    {
                        // A failure on one process, such as one that already exited, is logged and
                        // the loop goes on without aborting the install.
                        Trace.TraceError("KillMstscProcesses-Exception: {0}", ex);
                        Context.LogMessage($"KillMstscProcesses-Exception: {ex}");
                    }
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
