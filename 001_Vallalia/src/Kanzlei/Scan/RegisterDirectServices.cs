using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace Vallalia.Kanzlei.Scan
{
    /// <summary>
    /// Registers the direct-services plug-in of the remote desktop client for the current user before a
    /// session starts (not in the first commit; written from its caller RdcProcess.CheckRdcPlugins). The
    /// plug-in is the direct-services client library beside the program; without it nothing is registered.
    /// </summary>
    internal static class RegisterDirectServices
    {
        // guess: the add-in key name and the library's file name
        private const string AddInKey = @"Software\Microsoft\Terminal Server Client\Default\AddIns\VallaliaDirectServices";
        private const string PlugInFile = "Vallalia.DirectServices.Client.dll";

        internal static void Register()
        {
            var plugIn = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PlugInFile);
            if (!File.Exists(plugIn))
            {
                Trace.TraceWarning("Remote desktop plug-in not found: {0}", plugIn);
                return;
            }

            using (var key = Registry.CurrentUser.CreateSubKey(AddInKey))
            {
                if (key != null && !string.Equals(key.GetValue("Name") as string, plugIn, StringComparison.OrdinalIgnoreCase))
                    key.SetValue("Name", plugIn, RegistryValueKind.String);
            }
        }
    }
}
