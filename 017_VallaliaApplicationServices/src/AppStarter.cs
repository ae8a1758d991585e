using System;
using System.Collections;
using System.Collections.Specialized;
using System.Diagnostics;

namespace Vallalia.ApplicationServices
{
    /// <summary>
    /// Starts another program of the suite. Written from its callers (073 VorgangManager.StartErfassung,
    /// 015 AnlagDokumentActivator): the program gets its data either as command-line arguments or as environment
    /// variables; the flag says whether to wait, at most the given milliseconds, until the started program is ready for
    /// input (judgement: both callers pass true together with a timeout).
    /// </summary>
    public static class AppStarter
    {
        public static Process Start(string fileName, StringDictionary environment, int waitTimeOut, bool waitForInputIdle)
        {
            var psi = new ProcessStartInfo(fileName) { UseShellExecute = false };
            if (environment != null)
            {
                foreach (DictionaryEntry entry in environment)
                    psi.EnvironmentVariables[(string)entry.Key] = (string)entry.Value;
            }
            return Start(psi, waitForInputIdle, waitTimeOut);
        }

        public static Process Start(string fileName, string arguments, bool waitForInputIdle, int waitTimeOut)
        {
            return Start(new ProcessStartInfo(fileName, arguments) { UseShellExecute = false }, waitForInputIdle, waitTimeOut);
        }

        private static Process Start(ProcessStartInfo psi, bool waitForInputIdle, int waitTimeOut)
        {
            Process process = Process.Start(psi);
            if (process != null && waitForInputIdle)
                process.WaitForInputIdle(waitTimeOut);
            return process;
        }
    }
}
