/*
 * Starts the batch-scan client as a single instance, guarded by a named system mutex. It then sets
 * up Windows Forms styling and passes seven positional command-line arguments to
 * Stapelscan.StartMandantZuordnung, parsing numbers and flags leniently.
 */
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.Stapelscan.V2;
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Vallalia.Kanzlei.Scan
{
    internal class Program
    {
        /// <summary>
        /// Kept in a static field so the owned mutex stays referenced while Main runs.
        /// </summary>
        public static System.Threading.Mutex MutexObj;

        [STAThread]
        private static void Main(string[] args)
        {
            bool createNew = false;
            try
            {
                MutexObj = new System.Threading.Mutex(true, "{83B7EC94-3DE1-4280-990D-5483C9CEE820}", out createNew);
            }
            catch (Exception ex)
            {
                Trace.TraceError("Mutex-Fehler: {0}", ex);
            }

            // If the constructor threw, createNew is still false, so a mutex failure is handled
            // like an already running instance.
            if (createNew == false)
            {
                MessageBox.Show("Programm Vallalia.StapelScan ist bereits gestartet.", "Vallalia.Stapelscan läuft bereits", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            ToolStripManager.Renderer = new VallaliaToolStripRenderer();
            Trace.TraceInformation("Vallalia.Stapelscan Params:" + string.Join("|", args) );
            // Fewer than seven arguments ends the program after each one is logged; arguments past
            // the seventh are ignored.
            if (args.Length < 7)
            {
                Trace.TraceError("Stapelscan: Ungültige Parameterübergabe!");
                foreach (var item in args)
                {
                    Trace.WriteLine(item);
                }
                return;
            }

            var jobtyp = args[0];
            // A non-numeric value such as "x" leaves val_prnt at 0, and args[6] likewise yields 0;
            // args[5] must parse as a boolean or sendDocFlow stays false.
            var print_enabled = int.TryParse(args[1], out int val_prnt);
            var jobdescription = args[2];
            var filingcode = args[3];
            var pdfByteData = args[4];
            var sendDocFlow = false;
            var parsedDocFlow = bool.TryParse(args[5], out sendDocFlow);
            var download_idx = long.TryParse(args[6], out long idx_download);
            try
            {
                Vallalia.Stapelscan.V2.Stapelscan.StartMandantZuordnung(
                    jobtyp,
                    val_prnt,
                    jobdescription,
                    filingcode,
                    pdfByteData,
                    sendDocFlow,
                    idx_download);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
                ExceptionHandler.Show(ex);
            }
        }
    }
}
