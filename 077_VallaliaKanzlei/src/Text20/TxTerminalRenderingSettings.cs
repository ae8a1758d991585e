using System;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Vallalia.Kanzlei.Text20
{
    /// <summary>
    /// The printer that text documents are laid out with on a terminal server, where the session's default
    /// printer may lay pages out differently. Kept per user in the registry.
    /// </summary>
    public sealed class TxTerminalRenderingSettings
    {
        // guess: key and value name, as the other per-user settings under Software\vallalia
        private const string regKeyName = @"Software\vallalia\TxTerminalRendering";

        private readonly string renderingPrinter;

        private TxTerminalRenderingSettings(string renderingPrinter)
        {
            this.renderingPrinter = renderingPrinter;
        }

        public static TxTerminalRenderingSettings GetSettings(string laufwerk)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(regKeyName))
            {
                return new TxTerminalRenderingSettings(key == null ? null : key.GetValue("RenderingPrinter") as string);
            }
        }

        /// <summary>
        /// True when a rendering printer is set, is installed and is not already the default printer;
        /// then gives it and the current default printer.
        /// </summary>
        public bool AlternateRenderingPrinter(out string renderingPrinter, out string previousDefaultPrinter)
        {
            renderingPrinter = this.renderingPrinter;
            previousDefaultPrinter = new PrinterSettings().PrinterName;
            if (string.IsNullOrEmpty(renderingPrinter))
                return false;
            if (string.Equals(renderingPrinter, previousDefaultPrinter, StringComparison.OrdinalIgnoreCase))
                return false;
            foreach (string installed in PrinterSettings.InstalledPrinters)
            {
                if (string.Equals(installed, renderingPrinter, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        public static void SetDefaultPrinter(string printerName)
        {
            if (!NativeSetDefaultPrinter(printerName))
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
        }

        [DllImport("winspool.drv", EntryPoint = "SetDefaultPrinterW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool NativeSetDefaultPrinter(string name);
    }
}
