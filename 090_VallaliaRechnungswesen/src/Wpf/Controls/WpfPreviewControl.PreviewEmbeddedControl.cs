/*
 * Drives an external preview program that runs embedded in an EmbeddedProcessControl. StartPreview
 * has two paths. If the program is already running, it passes the file path over a WM_COPYDATA
 * message. Otherwise it launches the program and hands over the file in an environment variable.
 * The running state, the window handles and the start, close and kill operations come from the
 * base class, and the remaining members only forward to it.
 */
namespace Vallalia.Rechnungswesen.Wpf.Controls;

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Threading;
using Vallalia.Common.Ui; using Vallalia.Common.Ui.Controls;
using Vallalia.Config;
using Vallalia.Rechnungswesen.EmbeddedProcess;
using Vallalia.Rechnungswesen.Wpf.ViewModels;

using WpfUserControl = System.Windows.Controls.UserControl;

/// <summary>Interaktionslogik für WpfPreviewControl.xaml.</summary>
public partial class WpfPreviewControl : WpfUserControl
{
    private sealed class PreviewEmbeddedControl : EmbeddedProcessControl
    {
        public PreviewEmbeddedControl()
        {
        }

        public bool StartPreview(WpfPreviewExternalProcesses useExternal, string file, out string? whyNot)
        {
            // A process with no embedded window handle has no target for the message below, so it
            // is closed first.
            if (this.IsPreviewRunning() && this.EmbeddedWindowHwnd == IntPtr.Zero)
            {
                this.ClosePreview();
            }

            if (this.IsPreviewRunning())
            {
                // The path is copied to unmanaged memory as ANSI, matching the Encoding.Default
                // byte count below. SendMessageTimeout blocks until the message is handled or
                // times out, so both blocks can be freed in the finally.
                IntPtr lpDataPointer = Marshal.StringToHGlobalAnsi(file);
                IntPtr structPointer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(EmbeddedCopyDataStruct)));
                try
                {
                    // cbData is the ANSI byte count plus one for the terminating null that
                    // StringToHGlobalAnsi appends; "a.pdf" gives 5 + 1 = 6. dwData carries
                    // MsgOpenFile so the receiver knows the action.
                    Marshal.StructureToPtr(
                        new EmbeddedCopyDataStruct()
                        {
                            dwData = (UIntPtr)(uint)EmbeddedMessageKeys.MsgOpenFile,
                            cbData = System.Text.Encoding.Default.GetByteCount(file) + 1,
                            lpData = lpDataPointer
                        }, structPointer, false);
                    // 74 is WM_COPYDATA. The docking window handle is passed as the sender, and
                    // the call gives up on a hung receiver or after 2000 ms.
                    var resultA = SendMessageTimeout(
                        EmbeddedWindowHwnd, 74, DockingHwnd, structPointer,
                        EmbeddedSendMessageTimeoutFlags.AbortIfHung, 2000, out IntPtr resultB);
                    // A zero result with no last Win32 error is reported as a timeout. Otherwise
                    // the parameterless Win32Exception picks up the last error and its text
                    // becomes the reason.
                    if (resultA == 0)
                    {
                        int error = Marshal.GetLastWin32Error();
                        if (error == 0)
                        {
                            whyNot = "Zeitüberschreitung bei der Anforderung der Vorschau.";
                            return false;
                        }
                        else
                        {
                            whyNot = new Win32Exception().ToString();
                            return false;
                        }
                    }
                    whyNot = null;
                    return true;
                }
                finally
                {
                    Marshal.FreeHGlobal(structPointer);
                    Marshal.FreeHGlobal(lpDataPointer);
                }
            }
            else
            {
                // Vorschauprogramm ermitteln und starten
                string exe;
                string arguments;
                // Only AbschlussExe_Stable is handled. The executable is looked up in the
                // application base directory first and then in Winmenue.LocalAssemblyDir.
                if (useExternal == WpfPreviewExternalProcesses.AbschlussExe_Stable)
                {
                    exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "abschluss.exe");
                    if (!File.Exists(exe))
                    {
                        exe = Path.Combine(Winmenue.LocalAssemblyDir, "abschluss.exe");
                    }
                    // Produces the argument string "/p:23 /fibmode:2".
                    arguments = string.Format("/p:23 /fibmode:{0}", 2);
                }
                else
                {
                    whyNot = "Unbekannte Programmangabe zur Steuerung der Vorschau.";
                    return false;
                }
                if (!File.Exists(exe))
                {
                    whyNot = "Programm zur Steuerung der Vorschau wurde nicht gefunden.";
                    return false;
                }
                var psi = new ProcessStartInfo(exe, arguments);
                // The new process receives the file through this environment variable rather than
                // the command line. Returning true here means only that the process was started,
                // not that the file is already shown.
                psi.EnvironmentVariables.Add(EmbeddedMessageKeys.EnvironmentOpenFile, file);
                this.StartProcess(psi);
                whyNot = null;
                return true;
            }
        }

        /// <summary>Nimmt den Zustand vom Vorschau-Prozess ab.</summary>
        /// <returns>Wahrheitswert, ob ein Prozess zumindest gestartet war.</returns>
        internal bool IsPreviewRunning()
        {
            return this.IsProcessRunning();
        }

        /// <summary>Beendet einen eventuell aktiven Vorschau-Prozess.</summary>
        internal void ClosePreview()
        {
            this.CloseProcess(true);
        }

        /// <summary>Beendet einen eventuell aktiven Vorschau-Prozess.</summary>
        internal void KillPreview()
        {
            this.KillProcess();
        }
    }
}
