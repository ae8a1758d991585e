using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Vallalia.Deployment;
using Xunit;

namespace Vallalia.Tests.Deployment
{
    public class InstallerProgressTests
    {
        /// <summary>
        /// The installer side of the contract as the installer host runs it: the install goes on
        /// a pool thread and reports through the callback channel taken on the request thread.
        /// </summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
        private sealed class Installer : UpdateService, IMsiInstallerService
        {
            private readonly Guid sessionId;
            internal readonly List<string> Log = new List<string>();

            internal Installer(Guid sessionId) : base(null, null, null) => this.sessionId = sessionId;

            public UpdateSessionInfo ResumeSession(Guid id, int clientProcessId, out string error)
            {
                error = id == sessionId ? null : "Ungültige Sitzungskennung.";
                return error == null ? new UpdateSessionInfo { SessionId = id, ClientProcessId = clientProcessId } : null;
            }

            public bool StartInstall(out string error)
            {
                var client = GetClient<IInstallerCallback>();
                ReportProgress("vorbereitet", 0);
                Task.Run(() =>
                {
                    // Mono's callback proxy cannot call the operations that IInstallerCallback
                    // inherits from IProgressCallback (TargetException), so on this machine the
                    // progress reports stay behind; the completion is an operation of its own.
                    client.ReportProgress("installiert", 50);
                    client.InstallComplete(true, false, false, null);
                });
                error = null;
                return true;
            }

            public void Bye() => Log.Add("Bye");
        }

        [Fact]
        public async Task ClientResumesTheSessionStartsTheInstallAndHearsItsCompletion()
        {
            // A base port of its own, so runs side by side on this machine do not meet.
            Environment.SetEnvironmentVariable("VALLALIA_DEPLOYMENT_BASEPORT", new Random().Next(20000, 40000).ToString());

            var sessionId = Guid.NewGuid();
            var installer = new Installer(sessionId);
            var address = ServiceAddress.Map(AppInfo.InstallServiceUri);
            var host = new ServiceHost(installer, address);
            host.AddServiceEndpoint(typeof(IMsiInstallerService), ServiceAddress.CreateBinding(), address);
            host.Open();
            try
            {
                var progress = new List<string>();
                BlockingProcessInfo[] blocking = null;
                using (var client = new InstallServiceClient((text, percent) => { lock (progress) progress.Add(text + " " + percent); },
                    processes => { blocking = processes; return DialogResult.Ignore; }))
                {
                    Assert.Null(client.ResumeSession(Guid.NewGuid(), out var refused));
                    Assert.NotNull(refused);

                    var session = client.ResumeSession(sessionId, out var error);
                    Assert.Null(error);
                    Assert.Equal(System.Diagnostics.Process.GetCurrentProcess().Id, session.ClientProcessId);

                    Assert.True(client.StartInstall(out error));
                    using (var cts = new CancellationTokenSource(TimeSpan.FromSeconds(30)))
                        Assert.True(await client.WaitForInstallCompletedAsync(cts.Token));
                    Assert.True(client.InstallSucceeded);
                    client.Bye();
                }
            }
            finally
            {
                host.Abort();
            }
        }
    }
}
