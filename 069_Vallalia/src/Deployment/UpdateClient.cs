using System;
using System.Configuration.Install;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;
using Vallalia.ServiceModel;
using Vallalia.Kanzlei;
using Vallalia.Kanzlei.Remoting;

namespace Vallalia.Deployment
{
    /// <summary>
    /// Steuert die Aktualisierung des Indizierungsdienstes auf einem externen Computer.
    /// </summary>
    public sealed class UpdateClient : IDisposable
    {
        /// <summary>
        /// Die minimale Versionsnummer, die der aktualisierte Dienst besitzt.
        /// </summary>
        public static readonly Version MinSupportedVersion = new Version(1, 0, 5, 0);

        private readonly EndpointAddress addr;
        private readonly Binding binding;
        private IIndexingServiceManager svcManager;

        /// <summary>
        /// Initialisiert ein neues <see cref="UpdateClient"/>-Objekt zur Aktualisierung eines Indizierungsdienstes auf dem Computer,
        /// der durch den angegebenen Port und Hostnamen bzw. IP-Adresse erreicht werden kann.
        /// </summary>
        /// <param name="host">Hostname oder IP-Adresse des zu aktualisierenden Dienstes.</param>
        /// <param name="port">TCP-Port des Dienstes.</param>
        /// <exception cref="ArgumentException">Der Argumentwert ist ungültig.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Der Argumentwert liegt außerhalb des zulässigen Bereichs [1..65535].</exception>
        public UpdateClient(string host, int port)
        {
            if (string.IsNullOrEmpty(host))
                throw new ArgumentException("Kein Hostname oder IP-Adresse angegeben.", nameof(host));
            if (port < 1 || port > 65535)
                throw new ArgumentOutOfRangeException(nameof(port), port, "Die angegebene Portnummer ist ungültig.");

            this.Host = host;
            this.Port = port;
            this.binding = IndexingServiceClient.CreateClientBinding();
            this.binding.SendTimeout = TimeSpan.FromSeconds(10);
            this.binding.OpenTimeout = TimeSpan.FromSeconds(10);
            this.binding.CloseTimeout = TimeSpan.FromSeconds(1);
            this.addr = new EndpointAddress(IndexingServiceClient.GetServiceUri(this.Host, this.Port));
        }

        /// <summary>Der Hostname oder die IP-Adresse des Computers, auf dem der Dienst läuft.</summary>
        public string Host { get; }

        /// <summary>Der TCP-Port, unter dem der Dienst erreichbar ist.</summary>
        public int Port { get; }

        /// <summary>
        /// Aktualisiert die installierte Dienstversion.
        /// </summary>
        /// <param name="firmaKennung">Die Kennung des Kanzleiraum-Datensatzes der aktiven Firma auf dem Client.</param>
        /// <param name="winhmdRootUnc">Der UNC-Pfad des WinVALLALIA-Ordners des Klientprogramms.</param>
        /// <param name="cancellationToken">Ermöglicht ggf. den Aufrufer das Warten auf die Aktualisierung und Neuanmeldung des Dienstes abzubrechen.</param>
        /// <returns>Ein Tupel mit <see cref="bool"/>-Werten, deren Bedeutung wie folgt ist:
        /// <list type="table">
        /// <item>
        /// <term>Item1</term>
        /// <description>True, wenn die Aktualisierung erfolgreich war, oder False, wenn der Dienst nicht aktualisiert werden musste.</description>
        /// </item>
        /// <item>
        /// <term>Item2</term>
        /// <description>True, wenn die Einstellungs- und Indexzuweisungen verworfen und der Dienst neu gestartet werden müssen, sonst False.</description>
        /// </item>
        /// </list>
        /// </returns>
        /// <exception cref="ActionNotSupportedException">Die vorhandene Dienstversion ist veraltet und kann nicht automatisch aktualisiert werden.</exception>
        /// <exception cref="InstallException">Der Dienst konnte nicht aktualisiert werden.</exception>
        public async Task<(bool success, bool reboot)> PerformUpdate(Guid firmaKennung = default(Guid), string winhmdRootUnc = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                await Connect();

            }
            catch (TimeoutException)
            {
                var current = await GetOldVersion();
                if (current.flush)
                    throw new ActionNotSupportedException(String.Format("Die Installierte Dienstversion {0} ist veraltet und kann nicht automatisch aktualisiert werden.", current.version));

                throw;
            }

            var oldVersion = await Task.Run(svcManager.GetServiceVersion);
            Trace.TraceInformation("Verbindung zum Indizierungsdienst aufgebaut, Version {0}", oldVersion);
            if (oldVersion >= IndexingServiceClient.ServiceLibVersion)
            {
                Trace.TraceInformation("Verfügbare Version ist {0}, kein Update notwendig.", oldVersion);
                return (false, reboot: false);
            }

            string err = null;
            if (!await Task.Run(() => this.svcManager.StartUpdate(firmaKennung, winhmdRootUnc, out err)))
                throw new InstallException(err);

            await Disconnect();
            await Task.Delay(500);

            for (int i = 0; i < 10; i++)
            {
                try
                {
                    await Connect();
                    bool reboot = false;
                    string error = null;
                    if (!await Task.Run(() => svcManager.GetLastUpdateResult(out reboot, out error), cancellationToken))
                        throw new InstallException(error);
                    return (true, reboot);
                }
                catch (InstallException)
                {
                    throw;
                }
                catch (Exception x)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    if (i < 9)
                    {
                        Trace.TraceInformation("Warten, bis der neue Dienstversion gestartet wurde ({0})...", i + 1);
                        await Task.Delay(500, cancellationToken);
                    }
                    else
                    {
                        Trace.TraceError("Es konnte keine Verbindung zum Dienst aufgebaut werden: {0}.", x);
                        throw;
                    }
                }
            }
            throw new InstallException("Unerwarteter Fehler bei der Installation.");
        }

        private async Task<(bool flush, Version version)> GetOldVersion()
        {
            try
            {
                var remoteVersion = await Task.Run(() =>
                {
                    IndexingServiceClient.RegisterClientChannel(15000);
                    return (Activator.GetObject(typeof(RemoteServiceManager),
                        $"tcp://{Host}:{Port}/DocIdxSvcManager") as
                        RemoteServiceManager).GetServiceVersion();
                });

                return (true, remoteVersion);
            }
            catch (Exception x)
            {
                Trace.TraceWarning("Keine Verbindung zum alten Dienstversion möglich: {0}", x);
                return (false, null);
            }
        }

        private async Task Disconnect()
        {
            var oldChannel = svcManager as ICommunicationObject;
            if (oldChannel == null)
                return;

            try
            {
                await Task.Factory.FromAsync(oldChannel.BeginClose, oldChannel.EndClose, null);
            }
            catch (Exception x)
            {
                if (svcManager != null)
                    Trace.TraceWarning("Verbindung zum Dienst konnte nicht beendet werden: {0}", x);
            }
        }

        private async Task Connect()
        {
            this.svcManager = ChannelFactory<IIndexingServiceManager>.CreateChannel(this.binding, this.addr);
            ((ICommunicationObject)this.svcManager).Faulted += this.OnChannelFaulted;
            ((ICommunicationObject)this.svcManager).Closed += this.OnChannelClosed;
            var comm = this.svcManager as ICommunicationObject;
            await Task.Factory.FromAsync(comm.BeginOpen, comm.EndOpen, null);
        }

        private void OnChannelClosed(object sender, EventArgs e)
        {
            this.svcManager = null;
            Trace.TraceInformation("Kommunikationsverbindung mit dem Indizierungsdienst wurde beendet.");
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
            this.svcManager = null;
            Trace.TraceWarning("Kommunikationsverbindung mit dem Indizierungsdienst wurde abgebrochen.");
        }

        /// <summary>
        /// Gibt alle genutzten Ressourcen der Instanz frei und schließt die Kommunikationsverbindung.
        /// </summary>
        public async void Dispose()
        {
            await this.Disconnect();
        }
    }
}
