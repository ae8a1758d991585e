using System;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using System.Threading;
using Vallalia.Deployment;
using Xunit;

namespace Vallalia.Tests.Deployment
{
    public class UpdateServiceTests
    {
        /// <summary>The update client's connection as 022's ServiceClient makes it (the first commit has no update client class of its own).</summary>
        private sealed class UpdateClient : ServiceClient<IAspUpdateService, ProgressCallback>
        {
            internal UpdateClient() : base(new ProgressCallback(null), AppInfo.UpdateServiceUri) { }

            internal IAspUpdateService Service => EnsureChannel();
        }

        [Fact]
        public void ClientCallReachesTheServiceStartedByMonoService()
        {
            // A base port of its own, handed on to the service, so runs side by side do not meet.
            Environment.SetEnvironmentVariable("VALLALIA_DEPLOYMENT_BASEPORT", new Random().Next(20000, 40000).ToString());
            var exe = BuiltProgram.Find("024_Vallalia", "Vallalia.ASPClient.Update.exe");
            var lockFile = Path.GetTempFileName();
            File.Delete(lockFile);
            var psi = new ProcessStartInfo("mono-service", $"-l:{lockFile} -d:\"{Path.GetDirectoryName(exe)}\" --no-daemon \"{exe}\"") { UseShellExecute = false };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var service = Process.Start(psi))
            {
                try
                {
                    using var client = new UpdateClient();
                    UpdateSessionInfo session = null;
                    string error = "nicht erreicht";
                    for (var i = 0; i < 60 && session == null; i++)
                    {
                        try
                        {
                            session = client.Service.StartUpdateSession(Process.GetCurrentProcess().Id, Guid.Empty, out error);
                        }
                        catch (Exception ex) when (ex is EndpointNotFoundException || ex is System.Net.Sockets.SocketException)
                        {
                            Thread.Sleep(500);
                        }
                    }
                    Assert.Null(error);
                    Assert.Equal(Process.GetCurrentProcess().Id, session.ClientProcessId);
                    client.Service.Bye(false);
                }
                finally
                {
                    service.Kill();
                    File.Delete(lockFile);
                }
            }
        }
    }
}
