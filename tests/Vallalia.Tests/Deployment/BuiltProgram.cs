using System;
using System.Diagnostics;
using System.IO;

namespace Vallalia.Tests.Deployment
{
    /// <summary>
    /// Finds a program built by its exe project beside its numbered folder and starts it with mono.
    /// </summary>
    internal static class BuiltProgram
    {
        internal static string Find(string folder, string exeName)
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, folder)))
                dir = dir.Parent;
            if (dir == null)
                throw new DirectoryNotFoundException(folder);
            var config = AppDomain.CurrentDomain.BaseDirectory.Contains("Release") ? "Release" : "Debug";
            var exe = Path.Combine(dir.FullName, folder, "bin", config, "net48", exeName);
            if (!File.Exists(exe))
                throw new FileNotFoundException("Build " + folder + " first.", exe);
            return exe;
        }

        internal static (int ExitCode, string Output) Run(string exe, string arguments, string workingDirectory = null, Action<ProcessStartInfo> setup = null, int timeout = 60000)
        {
            var psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = workingDirectory ?? Path.GetDirectoryName(exe),
            };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            setup?.Invoke(psi);
            using (var p = Process.Start(psi))
            {
                var err = p.StandardError.ReadToEndAsync();
                var output = p.StandardOutput.ReadToEnd();
                if (!p.WaitForExit(timeout))
                {
                    p.Kill();
                    throw new TimeoutException(exe);
                }
                return (p.ExitCode, output + err.Result);
            }
        }

        /// <summary>Copies the built program into a fresh folder of its own, so it writes there.</summary>
        internal static string CopyToTemp(string exe)
        {
            var dir = Path.Combine(Path.GetTempPath(), "vallalia-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (var f in Directory.GetFiles(Path.GetDirectoryName(exe)))
                File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
            return Path.Combine(dir, Path.GetFileName(exe));
        }
    }
}
