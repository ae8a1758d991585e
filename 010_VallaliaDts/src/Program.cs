/*
 * Starts the Windows Forms application. Main sets the rendering defaults and calls Run, showing
 * any exception that escapes in a message box. Run reads the startup arguments, switches to German
 * culture and uses a single-instance manager keyed by the session id. A later instance forwards a
 * download-window request or activates the first instance, then exits. The first instance runs the
 * main form, which receives forwarded messages through an event.
 */
using Vallalia.Common;
using Vallalia.Common.Controls;
using System;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using Vallalia.ApplicationServices;



namespace Vallalia.Dts
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                Run();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Run is kept out of Main so that a failure to load the types it uses is raised at the
        /// call in Main and caught there.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void Run()
        {
            try
            {
                DtsArgs startupArguments = DtsArgs.FromEnvironment();
                // With no arguments the application ends without opening a window.
                if (startupArguments == null)
                {
                    return;
                }

                CultureInfo deDECulture = CultureInfo.CreateSpecificCulture("de-DE");
                Application.CurrentCulture = deDECulture;
                Thread.CurrentThread.CurrentUICulture = deDECulture;

                using (SingleInstanceManager sin = new SingleInstanceManager(startupArguments.AuthInfo.SessionId))
                {
                    if (!sin.IsFirstInstance)
                    {
                        if (startupArguments.ShowDownloadWindow)
                            sin.SendApplicationMessage(new ShowDownloadWindowMessage());
                        else
                            sin.ActivateFirstInstance();
                        return;
                    }

                    ToolStripManager.Renderer = new VallaliaToolStripRenderer();
                    InfragisticsLocalizer.AutoLocalizationEnabled = true;

                    using (var dtsMain = new DTSMain(startupArguments.AuthInfo, startupArguments.WorkingFolder, startupArguments.DokPrefix, startupArguments.ShowDownloadWindow))
                    {
                        // The handler is attached before Application.Run, so messages from later
                        // instances reach the form for as long as it runs.
                        sin.ApplicationMessageReceived += dtsMain.OnAppMessageReceived;
                        Application.Run(dtsMain);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors inside Run are shown here, so Main's handler only sees failures from this
                // handler or from loading Run.
                ExceptionHandler.Show(ex);
            }
        }
    }
}
