/*
 * Runs the per-drive messaging hub. It opens a TCP remoting server channel, publishes the
 * channel's URL through a HostFile, registers local client processes, and relays broadcast
 * messages to them and to other hosts. Initialize must run before the other members, because
 * hostFile and tcpServerChannel are set there. Local clients register through AddClient, can
 * restrict which message types they receive, and get messages through their callback interface.
 * Messages that come from this host are also queued to the thread pool once for each other active
 * host. The client list, the type registrations and the timer are guarded by syncRoot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Services;
using System.Runtime.Serialization.Formatters;
using System.Security;
using System.Threading;

using Microsoft.Win32;

using Vallalia.Security.Diagnostics;

// ReSharper disable InconsistentlySynchronizedField

namespace Vallalia.Messaging
{
    /// <summary>
    /// Per-drive broadcaster. Its channels and host file exist only between Initialize and Dispose.
    /// </summary>
    [DebuggerDisplay("Laufwerk: {Laufwerk}, Datenverzeichnis: {dataDir}, Hostfile: {hostFile,nq}")]
    public class Broadcaster: StandardOleMarshalObject, IDisposable
    {
        /// <summary>
        /// Drive this broadcaster serves. It is part of every channel name, so broadcasters for
        /// different drives can register their channels side by side in one process.
        /// </summary>
        private readonly string laufwerk;
        /// <summary>
        /// Guards clients, messageTypeDict and fsTimer. BroadcastMessage holds it while calling
        /// NeedsClientMessageOfType, which locks it again; this works because Monitor locks are
        /// reentrant.
        /// </summary>
        private readonly object syncRoot;
        /// <summary>
        /// True only while Initialize runs, so a nested call during initialization logs a warning
        /// and returns instead of registering a second channel.
        /// </summary>
        private bool initializing;
        private TcpServerChannel tcpServerChannel;
        private HostFile hostFile;
        /// <summary>
        /// Registered local clients. It stays null until the first AddClient, so every reader
        /// checks for null first.
        /// </summary>
        private List<ClientProxy> clients;
        /// <summary>
        /// Maps a client id to the message type names that client asked for. A missing or empty
        /// list means the client receives every type.
        /// </summary>
        private Dictionary<Guid, List<string>> messageTypeDict;
        private readonly string dataDir;
        /// <summary>
        /// One-shot timer that debounces host-change notifications. OnHostsChanged creates it on
        /// first use and Dispose disposes it.
        /// </summary>
        private Timer fsTimer;
        /// <summary>
        /// Set at the start of Dispose, so a timer callback that is already running sees it and
        /// stops.
        /// </summary>
        private bool isDisposing;
        /// <summary>
        /// Combined with laufwerk to form the server channel's name.
        /// </summary>
        private const string TcpServerChannelName = "{2652CD1C-8433-4860-A15E-CBAD12F87970}";

        ~Broadcaster()
        {
            // On the finalizer path, Dispose(false) only unsubscribes from SessionSwitch. It
            // leaves the channels, timer and host file alone.
            Dispose(false);
        }

        /// <summary>
        /// Only stores the drive and data directory. No channel or host file exists until
        /// Initialize is called.
        /// </summary>
        internal Broadcaster(string laufwerk, string dataDir)
        {
            syncRoot = new object();

            Tracer.TraceInformation("{0} für Installationslaufwerk {1} wird erstellt.", typeof (Broadcaster).Name, laufwerk);
            this.laufwerk = laufwerk;
            this.dataDir = dataDir;
        }

        internal void Initialize()
        {
            if (initializing)
            {
                Tracer.TraceWarning("Broadcaster on {0} already initializing.", laufwerk);
                return;
            }

            try
            {
                initializing = true;

                // The channel must exist first, because the HostFile is created with its URI.
                RegisterTcpChannel();
                hostFile = new HostFile(dataDir, tcpServerChannel.GetChannelUri(), this);
                // Registers the service as a singleton under its type name. RemoteServiceManager
                // builds its object URIs from the same name, so the two must match.
                RemotingConfiguration.RegisterWellKnownServiceType(typeof(MessagingWellKnownService), typeof(MessagingWellKnownService).Name, WellKnownObjectMode.Singleton);
                // A handler on this static system event keeps the object reachable until Dispose
                // removes it.
                SystemEvents.SessionSwitch += OnSessionSwitch;
            }
            catch (Exception e)
            {
                Tracer.TraceError("Error initializing Broadcaster on {0}: {1}", laufwerk, e.Message);
                // Rethrown after logging so the caller sees the failure. The finally block still
                // clears the flag, so a later attempt is not refused.
                throw;
            }
            finally
            {
                initializing = false;
            }
        }

        public string Laufwerk
        {
            get { return laufwerk; }
        }

        public string DataDir
        {
            get { return dataDir; }
        }

        public HostFile HostFile
        {
            get { return hostFile; }
        }

        public int LoggedInSbNummer { get; private set; }

        public string LoggedInSbName { get; private set; }

        /// <summary>
        /// Lazy: hostFile.Others is enumerated only when the caller iterates, so the caller sees
        /// the host list as it is at that moment.
        /// </summary>
        public IEnumerable<HostFile> ActiveHosts
        {
            get
            {
                foreach (HostFile others in hostFile.Others)
                {
                    yield return others;
                }
            }
        }

        /// <summary>
        /// Probes each registered client by reading its Id through the proxy; an unreachable client
        /// throws at that read. Exited clients and clients that throw are both left out of
        /// activeClients. With removeNonResponsive they are dropped from the list; without it they
        /// are only logged. Example: three clients, one exited and one throwing, leaves one client
        /// when removal is requested.
        /// </summary>
        public void PingClients(bool removeNonResponsive)
        {
            lock (syncRoot)
            {
                if (clients != null && clients.Count > 0)
                {
                    List<ClientProxy> activeClients = new List<ClientProxy>(clients.Count);

                    foreach (ClientProxy client in clients)
                    {
                        if (client.HasExited) continue;

                        try
                        {
                            // The value is unused. The remote read itself is the liveness check.
                            Guid clientId = client.Client.Id;
                            BroadcasterManager.LogInfo("Client {0} {1} responding.", client.ProcessId, client.Name);
                            activeClients.Add(client);
                        }
                        catch (Exception e)
                        {
                            BroadcasterManager.LogError("Client {0} {1} not responding: {2}", client.ProcessId, client.Name, e.Message);
                        }
                    }

                    // The list is rebuilt in place, and only when at least one client was left
                    // out.
                    if (removeNonResponsive && activeClients.Count != clients.Count)
                    {
                        clients.Clear();
                        clients.AddRange(activeClients);
                    }
                }
            }
        }

        public int ActiveClientCount
        {
            get
            {
                lock (syncRoot)
                {
                    return clients == null ? 0 : clients.Count;
                }
            }
        }

        /// <summary>
        /// Suspend and Resume hand off to hostFile. Resume passes the current channel URI again so
        /// the host file can republish it.
        /// </summary>
        private void Suspend()
        {
            Tracer.TraceInformation("Broadcaster on {0} is suspending execution.", laufwerk);
            hostFile.Suspend();
        }

        private void Resume()
        {
            Tracer.TraceInformation("Broadcaster on {0} is resuming execution.", laufwerk);
            hostFile.Resume(tcpServerChannel.GetChannelUri());
        }

        // Clients kommen hier rein:
        internal bool AddClient(ILocalClient client)
        {
            // Creates the list on first use. A client for which ClientProxy.FromClient yields null
            // is refused with false and not added. Otherwise the client is told this host's URL
            // and then appended.
            lock (syncRoot)
            {
                if (clients == null)
                {
                    clients = new List<ClientProxy>();
                }

                ClientProxy clientProxy = ClientProxy.FromClient(client);
                if (clientProxy == null)
                    return false;

                ((ILocalClientCallback)client).SetHostUrl(hostFile.Url);
                clients.Add(clientProxy);

                BroadcasterManager.LogInfo("Client-Anwendung {0} (PID {1}), Id {2} registriert.", clientProxy.Name, clientProxy.ProcessId, clientProxy.Id);
                return true;
            }
        }

        // und wieder raus hier:
        internal bool RemoveClient(ILocalClient client)
        {
            // Rebuilds the list without the client whose Id matches. Exited clients and clients
            // whose Id read throws are left out as well, so every removal call also prunes dead
            // entries. Returns false with a warning when nothing matched, including when the list
            // was never created.
            lock (syncRoot)
            {
                if (clients != null)
                {
                    bool removed = false;
                    List<ClientProxy> activeClients = new List<ClientProxy>(clients.Count);

                    foreach (ClientProxy clientProxy in clients)
                    {
                        if (clientProxy.HasExited) continue;

                        try
                        {
                            if (clientProxy.Client.Id != client.Id)
                            {
                                activeClients.Add(clientProxy);
                            }
                            else
                            {
                                removed = true;
                            }
                        }
                        catch (Exception e)
                        {
                            Tracer.TraceError("Dropping dead client {0} {1}: {2}", clientProxy.ProcessId, clientProxy.Name, e.Message);
                        }
                    }

                    // The counts differ whenever an entry was matched, had exited or threw.
                    if (activeClients.Count != clients.Count)
                    {
                        clients.Clear();
                        clients.AddRange(activeClients);
                    }

                    if (removed)
                    {
                        BroadcasterManager.LogInfo("Client {0} {1} für Laufwerk {2} entfernt.", client.ProcessId, client.Name, client.Laufwerk);
                        return true;
                    }
                }

                BroadcasterManager.LogWarning("Client {0} {1} für Laufwerk {2} ist nicht registriert.", client.ProcessId, client.Name, client.Laufwerk);
                return false;
            }
        }

        /// <summary>
        /// Fills in the sender's host URL and login data if they are missing, delivers to local
        /// clients, and forwards to other hosts when the message comes from this host. A null
        /// targetList means every client; otherwise only listed ids receive it. Each recipient must
        /// also accept messageTypeName according to NeedsClientMessageOfType, and the sender is
        /// never called back.
        /// </summary>
        internal void BroadcastMessage(MessageSender sender, List<IClientIdentity> targetList, string messageTypeName, byte[] messageData)
        {
            // A sender without a host URL is treated as local. It gets this host's URL, which also
            // makes the forwarding check further down true.
            if (String.IsNullOrEmpty(sender.HostUrl))
            {
                sender.SetHostUrl(hostFile.Url);
            }
            if (!sender.LoginDataSet)
            {
                sender.SetLoginData(LoggedInSbNummer, LoggedInSbName);
            }

            lock (syncRoot)
            {
                if (clients != null && clients.Count > 0)
                {
                    // A single stopwatch is restarted after every client, so each log line shows
                    // the time for that one delivery.
                    Stopwatch stopwatch = Stopwatch.StartNew();

                    // Clients, die weg sind, hier löschen:
                    clients.RemoveAll(x => x.HasExited);

                    foreach (ClientProxy client in clients)
                    {
                        try
                        {
                            // Reading the Id through the proxy can throw for an unreachable
                            // client. The catch blocks below log that and carry on with the next
                            // client.
                            Guid clientId = client.Client.Id;
                            if (clientId != sender.Id)
                            {
                                // Existiert die lokale Zielliste nicht oder existiert der aktuell erreichte Client in der Zielliste, dann
                                //  an diesen Client senden:
                                if (targetList == null || targetList.Exists(delegate(IClientIdentity rc) { return rc.Id == clientId; }))
                                {
                                    // Prüfen, ob der client diese Art von Nachrichten überhaupt angemeldet hat:
                                    if (NeedsClientMessageOfType(clientId, messageTypeName))
                                    {
                                        ((ILocalClientCallback)client.Client).ReceiveMessage(sender, messageData);
                                        BroadcasterManager.LogInfo("Message {0} from {1} sent to local client {2} in {3} ms.", messageTypeName, sender, client, stopwatch.ElapsedMilliseconds);
                                    }
                                }
                            }
                        }
                        catch (RemotingException e)
                        {
                            Tracer.TraceError("{0} konnte nicht an {1} - {2} gesendet werden: Remoting error in {3} ms: {4}.", messageTypeName, client.ProcessId, client.Name, stopwatch.ElapsedMilliseconds, e.Message);
                        }
                        catch (Exception e)
                        {
                            Tracer.TraceError("{0} konnte nicht an {1} - {2} gesendet werden: Error in {3} ms: {4}.", messageTypeName, client.ProcessId, client.Name, stopwatch.ElapsedMilliseconds, e);
                        }
                        // Restarted so the next logged time covers only the next client.
                        stopwatch.Reset();
                        stopwatch.Start();
                    }
                }

                // Event kommt vom Host? Dann an Prozesse anderer Hosts weitergeben:
                if (String.Equals(sender.HostUrl, hostFile.Url, StringComparison.OrdinalIgnoreCase))
                {
                    // Only a sender whose HostUrl equals this host's URL is forwarded, so a
                    // message arriving from another host is delivered locally but not sent on
                    // again. For each host, a null targetList sends to all its clients. Otherwise
                    // only the target entries with that host's URL are passed, and hosts with none
                    // are skipped. Example: targets with two clients on host A and none on B queue
                    // one work item, for A, with two clients. The host list is copied first so its
                    // lazy enumeration finishes before any work is queued.
                    foreach (HostFile host in new List<HostFile>(ActiveHosts))
                    {
                        // Clients auf dem aktuellen Host:
                        List<IClientIdentity> targetClients = targetList == null ? null : new List<IClientIdentity>(GetClientsOfHost(targetList, host.Url));

                        // Auch an andere Hosts senden, wenn die Ziel-Liste leer ist (alle Clients angemeldet) oder
                        // wenn die Clientliste der Zielliste für diesem Host Clients enthält):
                        if (targetClients == null || targetClients.Count > 0)
                        {
                            // The remote call runs later on a pool thread, so syncRoot is not held
                            // during network I/O. The array order must match the unpacking in
                            // RemoteSenderWorker.
                            ThreadPool.QueueUserWorkItem(RemoteSenderWorker, new object[] { sender, host, targetClients, messageTypeName, messageData });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends to every client on each given host, queuing one work item per host with a null
        /// client list. Local clients are not called directly, and an empty sequence sends nothing.
        /// </summary>
        internal void BroadcastMessage(MessageSender sender, IEnumerable<HostFile> targetList, string messageTypeName, byte[] messageData)
        {
            if (String.IsNullOrEmpty(sender.HostUrl))
            {
                sender.SetHostUrl(hostFile.Url);
            }
            if (!sender.LoginDataSet)
            {
                sender.SetLoginData(LoggedInSbNummer, LoggedInSbName);
            }

            lock (syncRoot)
            {
                foreach (HostFile targetHost in targetList)
                {
                    ThreadPool.QueueUserWorkItem(RemoteSenderWorker, new object[] { sender, targetHost, null, messageTypeName, messageData });
                }
            }
        }

        /// <summary>
        /// Lazy filter by host URL, ignoring case. BroadcastMessage copies the result into a list
        /// so it can count it.
        /// </summary>
        private static IEnumerable<IClientIdentity> GetClientsOfHost(IEnumerable<IClientIdentity> targets, string hostUrl)
        {
            foreach (IClientIdentity client in targets)
            {
                if (String.Equals(client.HostUrl, hostUrl, StringComparison.OrdinalIgnoreCase))
                {
                    yield return client;
                }
            }
        }

        /// <summary>
        /// Returns true only when the type name is newly added; a repeated name returns false. Once
        /// a client has any entry, it receives only the listed types.
        /// </summary>
        internal bool AddClientMessageType(Guid guid, string messageType)
        {
            lock (syncRoot)
            {
                if (messageTypeDict == null)
                {
                    messageTypeDict = new Dictionary<Guid, List<string>>();
                }

                List<string> messageTypeList;
                if (!messageTypeDict.TryGetValue(guid, out messageTypeList))
                {
                    messageTypeDict.Add(guid, messageTypeList = new List<string>());
                }

                if (!messageTypeList.Contains(messageType))
                {
                    messageTypeList.Add(messageType);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns false when the client has no registrations or the name was not listed. Removing
        /// the last name leaves an empty list, which NeedsClientMessageOfType treats as accepting
        /// every type again.
        /// </summary>
        internal bool RemoveClientMessageType(Guid guid, string messageType)
        {
            lock (syncRoot)
            {
                List<string> messageTypeList;
                if (messageTypeDict == null || !messageTypeDict.TryGetValue(guid, out messageTypeList))
                {
                    return false;
                }

                return messageTypeList.Remove(messageType);
            }
        }

        /// <summary>
        /// Iterator: syncRoot is taken when enumeration starts and held until it finishes or is
        /// disposed, so other threads block until then. A null or empty type name returns every
        /// client. Clients that throw during the check or while their identity is built are logged
        /// and skipped. Each identity carries the current logged-in Sb data.
        /// </summary>
        internal IEnumerable<IClientIdentity> GetClientsForMessage(string messageTypeName)
        {
            lock (syncRoot)
            {
                if (clients == null)
                {
                    yield break;
                }

                foreach (ClientProxy client in clients)
                {
                    ClientIdentity clientIdentity = null;

                    try
                    {
                        if (String.IsNullOrEmpty(messageTypeName) || NeedsClientMessageOfType(client.Id, messageTypeName))
                        {
                            clientIdentity = new ClientIdentity(client.Client, Guid.Empty);
                            clientIdentity.SetLoginData(LoggedInSbNummer, LoggedInSbName);
                        }
                    }
                    catch (Exception e)
                    {
                        int hresult = ExceptionHelper.GetHResult(e);
                        Tracer.TraceError("A client caused an error with HR {0:X}: {1}", hresult, e.Message);
                        continue;
                    }

                    if (clientIdentity != null)
                    {
                        yield return clientIdentity;
                    }
                }
            }
        }

        /// <summary>
        /// Debounces host changes. The first call creates a one-shot timer due in 2000 ms, and each
        /// later call pushes the due time back to 2000 ms from now. Example: calls at 0 ms and 1500
        /// ms produce a single notification at about 3500 ms. The timer is kept after it fires, so
        /// later calls only rearm it.
        /// </summary>
        internal void OnHostsChanged()
        {
            lock (syncRoot)
            {
                if (fsTimer == null)
                {
                    fsTimer = new Timer(delegate(object x)
                    {
                        // Checked before the lock and again inside it, because Dispose may set
                        // isDisposing or clear fsTimer while this callback waits for syncRoot.
                        if (isDisposing || fsTimer == null) return;

                        lock (syncRoot)
                        {
                            if (isDisposing || fsTimer == null) return;

                            if (clients != null && clients.Count > 0)
                            {
                                foreach (ClientProxy clientProxy in clients)
                                {
                                    // Each client is notified on its own work item, so a slow
                                    // client neither delays the others nor keeps syncRoot held.
                                    ThreadPool.QueueUserWorkItem(NotifyHostsChangedWorker, clientProxy.Client);
                                }
                            }
                        }
                    }, null, 2000, Timeout.Infinite);
                }
                else
                {
                    fsTimer.Change(2000, Timeout.Infinite);
                }
            }
        }

        /// <summary>
        /// Returns true when the client has no restriction. Otherwise List.Contains compares names
        /// exactly and case-sensitively.
        /// </summary>
        private bool NeedsClientMessageOfType(Guid clientId, string messageTypeName)
        {
            lock (syncRoot)
            {
                List<string> messageTypeList;
                if (messageTypeDict == null || !messageTypeDict.TryGetValue(clientId, out messageTypeList) || messageTypeList.Count == 0)
                {
                    // Standardmäßig senden, wenn keine Einschränkung konfiguriert ist:
                    return true;
                }
                return messageTypeList.Contains(messageTypeName);
            }
        }

        /// <summary>
        /// Work item for one remote host. It connects to that host's service with the
        /// authentication mode check enabled, then forwards the message to all clients there when
        /// the list is null, or to the given clients otherwise. Failures are only logged. A
        /// SocketException additionally deletes the target's host file.
        /// </summary>
        private void RemoteSenderWorker(object state)
        {
            // The layout {sender, host, clients, type name, data} is fixed by the two
            // BroadcastMessage overloads that queue this worker.
            object[] args = (object[])state;
            MessageSender sender = (MessageSender)args[0];
            HostFile targetHost = (HostFile)args[1];
            List<IClientIdentity> targetClients = (List<IClientIdentity>)args[2];
            string messageTypeName = (string)args[3];
            byte[] messageData = (byte[])args[4];

            Stopwatch stopwatch = Stopwatch.StartNew();
            try
            {
                MessagingWellKnownService service = RemoteServiceManager.GetRemoteService(targetHost.Url, true);
                if (targetClients == null)
                {
                    service.BroadcastMessage(sender, null, messageTypeName, messageData);
                    BroadcasterManager.LogInfo("{0} sent to remote host {1} in {2} ms.", BroadcasterManager.GetShortTypeName(messageTypeName), targetHost.Url, stopwatch.ElapsedMilliseconds);
                }
                else
                {
                    service.BroadcastMessage(sender, targetClients.ToArray(), messageTypeName, messageData);
                    BroadcasterManager.LogInfo("{0} sent to {1} clients on remote host {2} in {3} ms.", BroadcasterManager.GetShortTypeName(messageTypeName), targetClients.Count, targetHost.Url, stopwatch.ElapsedMilliseconds);
                }
            }
            catch (DuplicateInstallDriveException e)
            {
                Tracer.TraceError("{0} aus {1} abgelehnt von {2}: {3}", BroadcasterManager.GetShortTypeName(messageTypeName), sender, targetHost, e.Message);
            }
            catch (InvalidInstallDriveException e)
            {
                Tracer.TraceError("{0} aus {1} abgelehnt von {2}: {3}", BroadcasterManager.GetShortTypeName(messageTypeName), sender, targetHost, e.Message);
            }
            catch (SocketException e)
            {
                Tracer.TraceError("Error sending {0} to remote host {1} in {2} ms: {3}.", BroadcasterManager.GetShortTypeName(messageTypeName), targetHost.Url, stopwatch.ElapsedMilliseconds, e.Message);

                TryDeleteHostFile(targetHost.FileName);
            }
            catch (Exception e)
            {
                Tracer.TraceError("Error sending {0} to remote host {1} in {2} ms: {3}.", BroadcasterManager.GetShortTypeName(messageTypeName), targetHost.Url, stopwatch.ElapsedMilliseconds, e.Message);
            }
        }

        /// <summary>
        /// Returns the first registered client that has neither exited nor is remote, or null when
        /// there is none.
        /// </summary>
        internal ILocalClient GetHostClient()
        {
            lock (syncRoot)
            {
                if (clients == null) return null;
                ClientProxy proxy = clients.Find(x => !x.HasExited && !x.IsRemote);
                return proxy == null ? null : proxy.Client;
            }
        }

        #region Private methods

        /// <summary>
        /// Best effort: any exception from the delete is logged and swallowed.
        /// </summary>
        private static void TryDeleteHostFile(string fileName)
        {
            try
            {
                File.Delete(fileName);
                Tracer.TraceInformation("Host-Datei {0} gelöscht.", fileName);
            }
            catch
            {
                Tracer.TraceInformation("Host-Datei {0} konnte nicht gelöscht werden.", fileName);
            }
        }

        /// <summary>
        /// Runs on the thread pool. An exception from the client is logged and goes no further.
        /// </summary>
        private void NotifyHostsChangedWorker(object state)
        {
            ILocalClientCallback localClient = (ILocalClientCallback)state;

            try
            {
                localClient.HostsChanged();
            }
            catch (Exception e)
            {
                Tracer.TraceError("Can't notify client: {0}", e.Message);
            }
        }

        /// <summary>
        /// Creates one server channel for incoming calls and three client channels for outgoing
        /// calls, all named with laufwerk. Port 0 lets the system pick a free port, which is why
        /// the actual URI is read back from the channel.
        /// </summary>
        private void RegisterTcpChannel()
        {
            // Remoting-Callback-Server für interne Kommunikation starten:
            BinaryServerFormatterSinkProvider provider = new BinaryServerFormatterSinkProvider();
            provider.TypeFilterLevel = TypeFilterLevel.Full;

            IDictionary properties = new Hashtable(3);
            properties["secure"] = false;
            properties["name"] = TcpServerChannelName + laufwerk;
            properties["port"] = 0;

            IPAddress bindIp;
            // Binds to the drive's LAN IPv4 address when one is found; otherwise the channel keeps
            // its default binding.
            if (NetworkInterfaceHelper.FindLANIPv4Address(laufwerk, out bindIp))
            {
                properties["bindTo"] = bindIp.ToString();
            }

            tcpServerChannel = new TcpServerChannel(properties, provider, RemoteAuthorizationManager.Default);
            ChannelServices.RegisterChannel(tcpServerChannel, false);

            // TCP-Client-Kanal zur Kommunikation mit den anderen internen Remoting-Hosts starten:
            properties.Clear();
            properties["secure"] = false;
            // Outgoing calls time out after 10000 ms, that is 10 seconds.
            properties["timeout"] = 10000u;

            // These names must stay identical to the ones Dispose looks up, or the client channels
            // remain registered.
            for (int i = 0; i < 3; i++)
            {
                properties["name"] = "tcp client " + (i + 1) + " " + laufwerk;
                ChannelServices.RegisterChannel(new TcpClientChannel(properties, null), false);
            }

            Tracer.TraceInformation("Interne Kommunikation für Laufwerk {0} initialisiert auf {1}.", laufwerk, tcpServerChannel.GetChannelUri());
        }

        private void OnSessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            Tracer.TraceInformation("Session switch: {0}", e.Reason);

            // Only connect and disconnect reasons trigger an action; every other reason is just
            // logged.
            switch (e.Reason)
            {
                case SessionSwitchReason.RemoteConnect:
                case SessionSwitchReason.ConsoleConnect:
                    Resume();
                    break;
                case SessionSwitchReason.RemoteDisconnect:
                case SessionSwitchReason.ConsoleDisconnect:
                    Suspend();
                    break;
            }
        }

        #endregion

        #region New methods

        /// <summary>
        /// These values are copied onto senders that have no login data yet, and onto the
        /// identities returned by GetClientsForMessage.
        /// </summary>
        public void SetLoggedInSb(int nummer, string name)
        {
            LoggedInSbNummer = nummer;
            LoggedInSbName = name;

            BroadcasterManager.LogInfo("Sb {0} '{1}' logged in.", nummer, name);
        }
        #endregion

        #region IDisposable-Interface

        /// <summary>
        /// Protected Dispose-Methode
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Set before anything else, so a timer callback running at the same time returns
            // early.
            isDisposing = true;

            Tracer.TraceInformation("Broadcaster für Laufwerk {0} {1}.", laufwerk, disposing?"disposing":"finalizing");
            SystemEvents.SessionSwitch -= OnSessionSwitch;
            
            if (disposing)
            {
                // With an infinite timeout, TryEnter waits like Monitor.Enter. lockTaken decides
                // whether Exit is called.
                bool lockTaken = Monitor.TryEnter(syncRoot, Timeout.Infinite);
                try
                {
                    if (fsTimer != null)
                    {
                        fsTimer.Dispose();
                        fsTimer = null;
                    }
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(syncRoot);
                    }
                }

                // The host file and channels are released only on the disposing path. The client
                // channels are found by the names RegisterTcpChannel gave them, and only when the
                // server channel was still registered.
                if (hostFile != null)
                {
                    ((IDisposable)hostFile).Dispose();
                    hostFile = null;
                }

                if (tcpServerChannel != null)
                {
                    ChannelServices.UnregisterChannel(tcpServerChannel);
                    tcpServerChannel = null;

                    for (int i = 0; i < 3; i++)
                    {
                        IChannel clientChannel = ChannelServices.GetChannel("tcp client " + (i + 1) + " " + laufwerk);
                        if (clientChannel != null)
                        {
                            ChannelServices.UnregisterChannel(clientChannel);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Freigabe des Objekts.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
