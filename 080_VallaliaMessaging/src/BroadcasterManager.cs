using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security;
using System.Text;
using System.Threading;
using Vallalia.Security.Diagnostics;
using Vallalia.Win32;
using Vallalia.IO;
using System.ComponentModel;

namespace Vallalia.Messaging
{
    /// <summary>
    /// Ermöglicht die Registrierung von Clients zum Empfang von Broadcasts oder zur Steuerung von Remote-Clients.
    /// </summary>
    public class BroadcasterManager : StandardOleMarshalObject
    {
        const string IpcServerChannelName = "{234B377D-BA04-408F-AF8E-7F875384F3A8}";

        const string callbackChannelName = "{316D3A5B-13C5-4B0C-ADEE-B712BAB3E04C}";

        static readonly object syncRoot = new object();

        static readonly TraceSource traceSource = new TraceSource("BroadcasterManager", SourceLevels.All);

        static Dictionary<string, Broadcaster> instances;

        static bool creatingHostChannel;

        static IpcServerChannel ipcServerChannel;

        static IpcServerChannel ipcCallbackChannel;

        static StringBuilder log;

        static string ipcServerChannelSessionName;

        /// <summary>
        /// Ermittelt die aktiven vallalia-Hosts (vallalia.authserver.exe).
        /// </summary>
        public static HostFile[] GetActiveHosts(string laufwerk)
        {
            try
            {
                var service = RemoteServiceManager.GetRemoteService();
                return service.GetActiveHosts(laufwerk);
            }
            catch (RemotingException error)
            {
                Tracer.TraceError("Server-Anwendung ist nicht (mehr) erreichbar: {0}", error);
                throw error;
            }
        }

        /// <summary>
        /// Gibt an, ob noch Clients verfügbar sind.
        /// </summary>
        public static bool HasActiveClients
        {
            get
            {
                lock (syncRoot)
                {
                    if (instances == null) return false;
                    foreach (var item in instances.Values)
                    {
                        item.PingClients(true);
                        if (item.ActiveClientCount > 0) return true;
                    }
                    return false;
                }
            }
        }

        /// <summary>
        /// Registriert den Client zur Kommunikation mit lokalen Instanzen der Anwendung vallalia.authserver.exe und gibt ein Proxy-Objekt für den Zugriff auf einzelne Anwendungsinstanzen zurück.
        /// </summary>
        /// <param name="laufwerk">Das Laufwerk, auf dem sich die vallalia-Installation befindet. Ist dies nicht das Systemlaufwerk,
        /// dann wird das Datenverzeichnis ggf. von der Konfigurationsdatei vallalia.cfg ermittelt.</param>
        /// <param name="throwOnError">Gibt an, ob bei (Remoting-)Fehlern eine Exception ausgelöst werden soll.</param>
        public static ILocalClient RegisterClient(string laufwerk, bool throwOnError)
        {
            return RegisterClient(laufwerk, null, throwOnError, null);
        }

        /// <summary>
        /// Registriert den Client zum Empfang der angegebenen Nachrichtentypen und zur Kommunikation mit lokalen Instanzen der Anwendung vallalia.authserver.exe und gibt ein Proxy-Objekt zum Remote-Zugriff auf Anwendungsinstanzen zurück.
        /// </summary>
        /// <param name="laufwerk">Das Laufwerk, auf dem sich die vallalia-Installation befindet. Ist dies nicht das Systemlaufwerk,
        /// dann wird das Datenverzeichnis anhand der Konfigurationsdatei vallalia.cfg ermittelt.</param>
        /// <param name="name">Name des Clients für Log- und Testzwecke. Kann auch Null sein.</param>
        /// <param name="throwOnError">Gibt an, ob bei (Remoting-)Fehlern eine Exception ausgelöst werden soll.</param>
        /// <param name="messageTypes">Typen der Nachrichten, die empfangen werden sollen. 
        /// Ist dieser Parameter null erhält der Client alle Nachrichtentypen.</param>
        public static ILocalClient RegisterClient(string laufwerk, string name, bool throwOnError, params Type[] messageTypes)
        {
            return RegisterClient(laufwerk, name, throwOnError, (IEnumerable<Type>)messageTypes);
        }

        /// <summary>
        /// Registriert den Client zum Empfang der angegebenen Nachrichtentypen und zur Kommunikation mit lokalen Instanzen der Anwendung vallalia.authserver.exe und gibt ein Proxy-Objekt zum Remote-Zugriff auf Anwendungsinstanzen zurück.
        /// </summary>
        /// <param name="laufwerk">Das Laufwerk, auf dem sich die vallalia-Installation befindet. Ist dies nicht das Systemlaufwerk,
        /// dann wird das Datenverzeichnis anhand der Konfigurationsdatei vallalia.cfg ermittelt.</param>
        /// <param name="name">Name des Clients für Log- und Testzwecke. Kann auch Null sein.</param>
        /// <param name="throwOnError">Gibt an, ob bei (Remoting-)Fehlern eine Exception ausgelöst werden soll.</param>
        /// <param name="messageTypes">Typen der Nachrichten, die empfangen werden sollen. 
        /// Ist dieser Parameter null erhält der Client alle Nachrichtentypen.</param>
        public static ILocalClient RegisterClient(string laufwerk, string name, bool throwOnError, IEnumerable<Type> messageTypes)
        {
            ExceptionHelper.CheckLaufwerk(laufwerk);
            var client = new LocalClient(laufwerk, name);
            if (Vallalia.Security.AuthContext.Mode != Vallalia.Security.AuthenticationMode.Server) return client;
            var remainingTries = 0;
            MessagingWellKnownService service;
            while (true)
            {
                try
                {
                    service = RemoteServiceManager.GetRemoteService();
                    service.RegisterClient(client);
                }
                catch (RemotingException error)
                {
                    if (++remainingTries < 10)
                    {
                        Thread.Sleep(500);
                        continue;
                    }
                    Tracer.TraceError("Server für ClientRegistrationWellKnownService läuft nicht: {0}", error.Message);
                    if (throwOnError) throw error;
                    return null;
                }
                break;
            }
            if (messageTypes != null)
            {
                foreach (var messageType in messageTypes)
                {
                    if (messageType == null) throw new ArgumentException("Typ der zu empfangenden Nachrichten darf nicht null sein.");
                    service.AddClientMessageType(client, messageType.AssemblyQualifiedName);
                }
            }
            return client;
        }

        /// <summary>
        /// Meldet den Client vom Broadcaster ab.
        /// </summary>
        /// <param name="client">Der bei RegisterClient übergebene Client.</param>
        public static void RemoveClient(ILocalClient client)
        {
            if (client == null) throw new ArgumentNullException("client");
            if (Vallalia.Security.AuthContext.Mode != Vallalia.Security.AuthenticationMode.Server) return;
            try
            {
                var service = RemoteServiceManager.GetRemoteService();
                service.RemoveClient(client);
            }
            catch (RemotingException)
            {
                // ignorieren
            }
            finally
            {
                // für RemotingServices.Marshal verwendetes Objekt freigeben
                var mbr = client as MarshalByRefObject;
                if (mbr != null)
                {
                    RemotingServices.Disconnect(mbr);
                }
            }
        }

        /// <summary>
        /// Liefert einen String mit lokalen Verteilungsinformationen, die mit TraceInformation erstellt wurden.
        /// </summary>
        /// <param name="clear">Gibt an, ob die Einträge nach dem Abruf gelöscht werden sollen.</param>
        public static string GetLogEntries(bool clear)
        {
            var service = RemoteServiceManager.GetRemoteService();
            return service.GetLogEntries(clear);
        }

        /// <summary>
        /// Liefert einen String mit lokalen oder fernen Verteilungsinformationen, die mit TraceInformation erstellt wurden.
        /// </summary>
        /// <param name="host">Laufwerksinformationen für eine Host-Anwendung oder null für lokale Einträge.</param>
        /// <param name="clear">Gibt an, ob die Einträge nach dem Abruf gelöscht werden sollen.</param>
        public static string GetLogEntries(HostFile host, bool clear)
        {
            var service = RemoteServiceManager.GetRemoteService();
            return service.GetLogEntries(host, clear);
        }

        #region intern

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static Broadcaster RegisterBroadcaster(string laufwerk)
        {
            ExceptionHelper.CheckLaufwerk(laufwerk);
            return GetBroadcaster(laufwerk, true);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static void ShutDown()
        {
            lock (syncRoot)
            {
                if (instances == null) return;

                var list = new List<Broadcaster>(instances.Values);
                instances.Clear();
                foreach (var item in list)
                {
                    try
                    {
                        item.Dispose();
                    }
                    catch (Exception error)
                    {
                        Tracer.TraceWarning("Fehler beim Beenden des Broadcasters für {0}: {1}", item.Laufwerk, error);
                    }
                }
            }
        }

        internal static void RegisterClient(ILocalClient client)
        {
            if (client == null) throw new ArgumentNullException("client");
            lock (syncRoot)
            {
                RegisterBroadcaster(client.Laufwerk).AddClient(client);
            }
        }

        internal static string InternalGetLogEntries(bool clear)
        {
            lock (syncRoot)
            {
                if (log == null) return null;
                var result = log.ToString();
                if (clear) log.Length = 0;
                return result;
            }
        }

        internal static void InternalRemoveClient(ILocalClient client)
        {
            lock (syncRoot)
            {
                // Broadcaster kann bereits aus der Liste genommen worden sein, wenn Instanzen beendet wurden
                var broadcaster = GetBroadcaster(client.Laufwerk, false);
                if (broadcaster != null) broadcaster.RemoveClient(client);
            }
        }

        internal static Broadcaster GetBroadcaster(string laufwerk, bool create)
        {
            ExceptionHelper.CheckLaufwerk(laufwerk);
            lock (syncRoot)
            {
                Broadcaster result;
                if (instances == null)
                {
                    if (!create) return null;
                    instances = new Dictionary<string, Broadcaster>(StringComparer.OrdinalIgnoreCase);
                }
                else
                {
                    if (instances.TryGetValue(laufwerk, out result)) return result;
                }
                if (!create) return null;
                var dataDir = VallaliaCfg.GetDataDir(laufwerk);
                // Duplikate vermeiden
                foreach (var item in instances.Values)
                {
                    if (string.Equals(item.DataDir, dataDir, StringComparison.OrdinalIgnoreCase)) throw new DuplicateInstallDriveException(laufwerk, item.Laufwerk, dataDir);
                }
                instances.Add(laufwerk, result = new Broadcaster(laufwerk, dataDir));
                result.Initialize();
                RegisterHostIpcChannels();
                return result;
            }
        }

        /// <summary>
        /// Verteilt eine Nachricht des Clients über den zugehörigen Broadcaster.
        /// </summary>
        /// <param name="client">Der Absender der Nachricht. Der Broadcast ist auf Clients mit demselben Datenverzeichnis eingeschränkt.</param>
        /// <param name="targetClients">Alle für die Nachricht vorgesehenen Empfänger oder null für alle.</param>
        internal static void BroadcastMessage(IMessageSender client, IClientIdentity[] targetClients, string messageTypeName, byte[] messageData)
        {
            if (client == null) throw new ArgumentNullException("client");
            if (client is ServiceSender)
            {
                var serviceBroadcaster = FindBroadcaster(client.Laufwerk);
                if (serviceBroadcaster == null)
                {
                    Trace.TraceWarning("Kein Broadcaster für das Datenverzeichnis {0} des Senders {1} gefunden.", client.Laufwerk, client.Name);
                    return;
                }
                var hostClient = serviceBroadcaster.GetHostClient();
                if (hostClient == null)
                {
                    Trace.TraceWarning("Broadcaster ist nicht aus vallalia.authserver.exe erstellt, Nachricht {0} von {1} kann nicht verteilt werden.", messageTypeName, client.Name);
                    return;
                }
                var service = new MessageSender(client, hostClient.Id, hostClient.Laufwerk);
                service.SetLoginData(client.LoggedInSbNummer, client.LoggedInSbName);
                service.SetHostUrl("Dummy");
                client = service;
            }
            lock (syncRoot)
            {
                var message = client as MessageSender;
                if (message == null)
                {
                    var error = "Unerlaubter Sender einer Nachricht: " + client.GetType()?.ToString();
                    Tracer.TraceError(error);
                    throw new SecurityException(error);
                }
                try
                {
                    Broadcaster broadcaster = GetBroadcaster(message.Laufwerk, true);
                    if (broadcaster != null) broadcaster.BroadcastMessage(message, (targetClients == null) ? null : new List<IClientIdentity>(targetClients), messageTypeName, messageData);
                }
                catch (InvalidInstallDriveException error)
                {
                    Tracer.TraceError("{0} from {1}: {2}", GetShortTypeName(messageTypeName), client, error.Message);
                    throw error;
                }
                catch (DuplicateInstallDriveException error)
                {
                    Tracer.TraceError("{0} from {1}: {2}", GetShortTypeName(messageTypeName), client, error.Message);
                    throw error;
                }
            }
        }

        internal static void BroadcastMessage(IMessageSender client, HostFile[] targetHosts, string messageTypeName, byte[] messageData)
        {
            if (client == null) throw new ArgumentNullException("sender");
            var sendingClient = client as MessageSender;
            if (sendingClient == null) throw new SecurityException("Unerlaubter Sender einer Nachricht: " + client.GetType()?.ToString());
            var broadcaster = GetBroadcaster(sendingClient.Laufwerk, true);
            broadcaster.BroadcastMessage(sendingClient, targetHosts, messageTypeName, messageData);
        }

        /// <summary>
        /// Gibt die aktiven vallalia-Hosts (vallalia.authserver.exe) des Laufwerks zurück.
        /// </summary>
        internal static IEnumerable<HostFile> InternalGetActiveClients(string laufwerk)
        {
            lock (syncRoot)
            {
                var broadcaster = GetBroadcaster(laufwerk, false);
                if (broadcaster == null) yield break;
                foreach (var item in broadcaster.ActiveHosts) yield return item;
            }
        }

        private static Broadcaster FindBroadcaster(string dataDir)
        {
            if (string.IsNullOrEmpty(dataDir)) return null;
            lock (syncRoot)
            {
                if (instances == null) return null;
                foreach (var item in instances.Values)
                {
                    if (string.Equals(item.DataDir, dataDir, StringComparison.OrdinalIgnoreCase)) return item;
                    var uncName = Vallalia.IO.Path.GetUNCName(item.DataDir);
                    if (!string.IsNullOrEmpty(uncName) && string.Equals(uncName, dataDir, StringComparison.OrdinalIgnoreCase)) return item;
                }
            }
            return null;
        }

        #endregion intern

        /// <summary>
        /// Registriert einen Kanal, über den ein einzelner Host mit der Anwendung vallalia.authserver.exe verbunden werden kann.
        /// </summary>
        /// <remarks>
        /// Dieser Kanal wird nur mit ungesichertem Remoting verwendet.
        /// </remarks>
        private static void RegisterHostIpcChannels()
        {
            if (creatingHostChannel)
            {
                LogWarning("IPC Server Channel wird bereits erstellt.");
                return;
            }
            if (ipcServerChannel == null)
            {
                creatingHostChannel = true;
                Hashtable properties = new Hashtable
                {
                    { "secure", false },
                    { "portName", GetIpcChannelName() },
                    { "name", "host ipc server" },
                };

                BinaryServerFormatterSinkProvider binaryProvider = new BinaryServerFormatterSinkProvider()
                {
                    TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full
                };

                var remainingTries = 0;
                while (true)
                {
                    try
                    {
                        ipcServerChannel = new IpcServerChannel(properties, binaryProvider);
                        ChannelServices.RegisterChannel(ipcServerChannel, false);
                    }
                    catch (Exception error)
                    {
                        Tracer.TraceError("IPC Server Channel konnte nicht erstellt/registriert werden: {0}", error.Message);
                        if (++remainingTries < 9)
                        {
                            Thread.Sleep(500);
                            continue;
                        }
                        creatingHostChannel = false;
                        throw;
                    }
                    // erfolgreich erstellt
                    break;
                }
                creatingHostChannel = false;

                properties.Clear();
                properties.Add("secure", false);
                properties.Add("name", "host ipc client");
                properties.Add("connectionTimeout", 10 * 1000);
                ChannelServices.RegisterChannel(new IpcClientChannel(properties, null), false);
                LogInfo("IPC Channels in der Hostanwendung erstellt. Server-Channel Port: {0}", ipcServerChannel.GetChannelUri());

                if (RemotingConfiguration.CustomErrorsMode != CustomErrorsModes.Off)
                {
                    try
                    {
                        RemotingConfiguration.CustomErrorsMode = CustomErrorsModes.Off;
                    }
                    catch (RemotingException)
                    {
                        LogWarning("RemotingConfiguration.CustomErrorsMode is already set to {0} and can't be changed to {1}.", RemotingConfiguration.CustomErrorsMode, CustomErrorsModes.Off);
                    }
                }
            }
        }

        /// <summary>
        /// Ermittelt den session-abhängigen Namen des Servers, mit dem sich alle Clients verbinden sollen.
        /// </summary>
        /// <returns>Der IPC Channel-Name.</returns>
        internal static string GetIpcChannelName()
        {
            // Cachen
            if (ipcServerChannelSessionName == null)
            {
                lock (syncRoot)
                {
                    if (ipcServerChannelSessionName == null)
                    {
                        ipcServerChannelSessionName = WindowsSessionManager.AppendSessionInfo(IpcServerChannelName);
                    }
                }
            }
            return ipcServerChannelSessionName;
        }

        internal static void RegisterClientIpcChannels()
        {
            // Der Callback-Kanal wird für jeden Prozess einzeln registriert.
            if (ipcCallbackChannel == null)
            {
                lock (syncRoot)
                {
                    if (ipcCallbackChannel == null)
                    {
                        BinaryServerFormatterSinkProvider binaryProvider = new BinaryServerFormatterSinkProvider()
                        {
                            TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full
                        };
                        var pid = NativeMethods.GetCurrentProcessId();
                        IDictionary properties = new Hashtable(3);
                        properties.Add("secure", false);
                        // Make sure the portname is unique
                        properties.Add("portName", callbackChannelName + pid.ToString());
                        properties.Add("name", "ipc callback channel");
                        ipcCallbackChannel = new IpcServerChannel(properties, binaryProvider);
                        ChannelServices.RegisterChannel(ipcCallbackChannel, false);
                        LogInfo("Callback IPC channel registered for PID: {0}", pid);
                        if (ChannelServices.GetChannel("ipc client " + pid.ToString()) == null)
                        {
                            properties.Clear();
                            properties.Add("secure", false);
                            properties.Add("name", "ipc client " + pid.ToString());
                            properties.Add("connectionTimeout", 15 * 1000);
                            ChannelServices.RegisterChannel(new IpcClientChannel(properties, null), false);
                        }
                    }
                }
            }
        }

        internal static void LogInfo(string format, params object[] args)
        {
            CreateTraceListener();
            traceSource.TraceInformation(format, args);
        }

        internal static void LogWarning(string format, params object[] args)
        {
            CreateTraceListener();
            traceSource.TraceEvent(TraceEventType.Warning, 0, format, args);
        }

        internal static void LogError(string format, params object[] args)
        {
            CreateTraceListener();
            traceSource.TraceEvent(TraceEventType.Error, 0, format, args);
        }

        private static void CreateTraceListener()
        {
            if (log == null)
            {
                lock (syncRoot)
                {
                    if (log == null)
                    {
                        log = new StringBuilder();
                        DelimitedListTraceListener listener = new DelimitedListTraceListener(new StringWriter(log));
                        listener.TraceOutputOptions = TraceOptions.DateTime | TraceOptions.ThreadId;
                        traceSource.Listeners.Add(listener);
                    }
                }
            }
        }

        internal static bool AddClientMessageType(ILocalClient localClient, string messageType)
        {
            lock (syncRoot)
            {
                var broadcaster = GetBroadcaster(localClient.Laufwerk, false);
                if (broadcaster == null) return false;
                return broadcaster.AddClientMessageType(localClient.Id, messageType);
            }
        }

        internal static bool RemoveClientMessageType(ILocalClient localClient, string messageType)
        {
            lock (syncRoot)
            {
                var broadcaster = GetBroadcaster(localClient.Laufwerk, false);
                if (broadcaster == null) return false;
                return broadcaster.RemoveClientMessageType(localClient.Id, messageType);
            }
        }

        internal static int GetLoggedInSbNummer(string laufwerk)
        {
            lock (syncRoot)
            {
                var broadcaster = GetBroadcaster(laufwerk, false);
                if (broadcaster == null) return -1;
                return broadcaster.LoggedInSbNummer;
            }
        }

        internal static IClientIdentity[] GetClientsForMessage(string laufwerk, string messageTypeName)
        {
            lock (syncRoot)
            {
                var broadcaster = GetBroadcaster(laufwerk, false);
                if (broadcaster == null) return new IClientIdentity[0];
                var result = new List<IClientIdentity>(broadcaster.GetClientsForMessage(messageTypeName));
                return result.ToArray();
            }
        }

        /// <summary>
        /// Liefert den Typnamen ohne die Assembly-Angaben.
        /// </summary>
        internal static string GetShortTypeName(string fullName)
        {
            if (string.IsNullOrEmpty(fullName)) return fullName;
            // filter:
            // Vallalia.Security.PingRequestMessage, vallalia.authlib, Version=1.4.6000.5, Culture=neutral, PublicKeyToken=null
            // System.EventArgs
            var pos = fullName.IndexOf(',');
            if (pos > -1)
            {
                return fullName.Substring(0, pos);
            }
            return fullName;
        }
    }
}
