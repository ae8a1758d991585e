/*
 * Passes the settings a host process needs (auth info, working folder, document prefix,
 * download-window flag) from a launching process to a child through process environment variables.
 * StartHost finds the x64 or x86 host executable beside the application, builds a DtsArgs and lets
 * CopyTo write it into the child's environment. The auth info travels as Base64 of its JSON
 * data-contract form, and the flag travels as "1" or "0". In the child, FromEnvironment reads the
 * same four tab-containing names, removes them from the process and rebuilds the object, so the
 * key names in CopyTo and FromEnvironment must stay identical.
 */
using Vallalia.Portal.Connection;
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization.Json;

namespace Vallalia.Dts
{
    public class DtsArgs
    {
        /// <summary>
        /// Private, so instances come only from CreateDebugArgs, FromEnvironment or StartHost.
        /// </summary>
        private DtsArgs(AuthInfo authInfo, string mandDir, string dokPrefix, bool sdlw)
        {
            this.AuthInfo = authInfo;
            this.WorkingFolder = mandDir;
            this.DokPrefix = dokPrefix;
            this.ShowDownloadWindow = sdlw;
        }

        public AuthInfo AuthInfo { get; }
        public string WorkingFolder { get; }
        public string DokPrefix { get; }
        public bool ShowDownloadWindow { get; }

        /// <summary>
        /// Builds fixed arguments without touching the environment, decoding the auth string the
        /// same way FromEnvironment does.
        /// </summary>
        internal static DtsArgs CreateDebugArgs()
        {
            string workingFolder = @"D:\Arbeitsverzeichnis\6900001";
            string dokPrefix = "";
            bool sdlw = true;
            string authStr = "YOUR_DEBUG_AUTH_INFO_BASE64";

            DataContractJsonSerializer authReader = new DataContractJsonSerializer(typeof(AuthInfo));
            AuthInfo authInfo;
            using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(authStr)))
            {
                authInfo = (AuthInfo)authReader.ReadObject(ms);
            }
            return new DtsArgs(authInfo, workingFolder, dokPrefix, sdlw);
        }

        public static DtsArgs FromEnvironment()
        {
            try
            {
                string authStr = Environment.GetEnvironmentVariable($"vallalia.dts\tAuthInfo", EnvironmentVariableTarget.Process);
                string workingFolder = Environment.GetEnvironmentVariable($"vallalia.dts\tWorkDir", EnvironmentVariableTarget.Process);
                string dokPrefix = Environment.GetEnvironmentVariable($"vallalia.dts\tDokPrefix", EnvironmentVariableTarget.Process);
                // Only the exact value "1" yields true; a missing variable, "0" or anything else
                // yields false.
                bool sdlw = Environment.GetEnvironmentVariable($"vallalia.dts\tSDLW", EnvironmentVariableTarget.Process) == "1";
                // The variables are cleared before validation, so they are gone even when null is
                // returned, and a second call in the same process finds nothing.
                Environment.SetEnvironmentVariable($"vallalia.dts\tAuthInfo", null, EnvironmentVariableTarget.Process);
                Environment.SetEnvironmentVariable($"vallalia.dts\tWorkDir", null, EnvironmentVariableTarget.Process);
                Environment.SetEnvironmentVariable($"vallalia.dts\tDokPrefix", null, EnvironmentVariableTarget.Process);
                Environment.SetEnvironmentVariable($"vallalia.dts\tSDLW", null, EnvironmentVariableTarget.Process);

                // DokPrefix may be null or empty; only the auth string and working folder are
                // required.
                if (string.IsNullOrEmpty(authStr) || string.IsNullOrEmpty(workingFolder))
                {
                    Trace.TraceError("Nicht alle erforderlichen Parameter wurden angegeben.");
                    return null;
                }

                DataContractJsonSerializer authReader = new DataContractJsonSerializer(typeof(AuthInfo));
                AuthInfo authInfo;
                using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(authStr)))
                {
                    authInfo = (AuthInfo)authReader.ReadObject(ms);
                }
                return new DtsArgs(authInfo, workingFolder, dokPrefix, sdlw);
            }
            catch (Exception ex)
            {
                Trace.TraceError("Invalid arguments: {0}", ex);
                return null;
            }
        }

        /// <summary>
        /// StringDictionary.Add throws if a key is already present, so the dictionary must not
        /// already hold these four names.
        /// </summary>
        public void CopyTo(StringDictionary variables)
        {
            if (variables == null) throw new ArgumentNullException(nameof(variables));

            DataContractJsonSerializer authWriter = new DataContractJsonSerializer(typeof(AuthInfo));
            using (MemoryStream ms = new MemoryStream())
            {
                authWriter.WriteObject(ms, this.AuthInfo);
                // Base64 keeps the JSON bytes as a single plain string value, which
                // FromEnvironment reverses.
                variables.Add($"vallalia.dts\tAuthInfo", Convert.ToBase64String(ms.ToArray()));
            }
            variables.Add($"vallalia.dts\tWorkDir", this.WorkingFolder);
            variables.Add($"vallalia.dts\tDokPrefix", this.DokPrefix);
            variables.Add($"vallalia.dts\tSDLW", this.ShowDownloadWindow ? "1" : "0");
        }

        public static Process StartHost(bool x64, AuthInfo authInfo, string workingDir, string dokPrefix, bool showDownloadWindow)
        {
            // The caller chooses the bitness; it is not taken from the current process.
            string proc = x64 ? "vallalia.dts.x64host.exe" : "vallalia.dts.x86host.exe";
            // The name is resolved against the application's base folder, so the current
            // directory has no influence on which host executable is found.
            proc = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, proc));

            if (!File.Exists(proc))
                throw new FileNotFoundException("Das Modul vallalia.dts wurde nicht gefunden.", proc);

            ProcessStartInfo psi = new ProcessStartInfo(proc);
            // Must be false, or the EnvironmentVariables set below are not applied to the child.
            psi.UseShellExecute = false;
            DtsArgs args = new DtsArgs(authInfo, workingDir, dokPrefix, showDownloadWindow);
            args.CopyTo(psi.EnvironmentVariables);

            // The started process is handed to the caller, who owns the returned Process object.
            return Process.Start(psi);
        }
    }
}
