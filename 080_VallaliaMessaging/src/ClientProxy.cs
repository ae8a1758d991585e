/*
 * Keeps what the broadcaster needs to know about one registered client so that ended client
 * processes can be noticed locally. FromClient resolves the client's process id to a local Process
 * and, through the constructor, hooks its Exited event, which sets HasExited and releases the
 * Process. When no process with that id exists, FromClient returns null. When the lookup fails for
 * another reason, a warning is traced and a proxy without a process watch is returned, and its
 * HasExited stays false.
 */
using System;
using System.Diagnostics;
using System.Runtime.Remoting;

namespace Vallalia.Messaging
{
    /// <summary>
    /// Verwaltet Meta-Informationen zu einem registrierten Client, um das De-Registrieren von heruntergefahrenen PC zu unterstützen.
    /// Eine lokal etablierte Verbindung zu Prozess und/oder Fenster soll die Anzahl nachträglicher Remote-Calls vermeiden.
    /// </summary>
    [DebuggerDisplay("{ProcessId} {Name,nq} Exited: {HasExited}")]
    internal sealed class ClientProxy
    {
        private ClientProxy(ILocalClient client, int processId, Process process)
        {
            Client = client;
            ProcessId = processId;
            Name = client.Name;
            Id = client.Id;
            // True when the client arrived over remoting rather than living in this process.
            IsRemote = RemotingServices.IsTransparentProxy(client);
            if (process != null)
            {
                process.Exited += OnProcessExited;
            }
        }

        internal static ClientProxy FromClient(ILocalClient client)
        {
            if (client == null) throw new ArgumentNullException("client");
            var processId = client.ProcessId;
            try
            {
                var process = Process.GetProcessById(processId);
                // Without EnableRaisingEvents the Exited event is never raised, so HasExited would
                // never change.
                process.EnableRaisingEvents = true;
                return new ClientProxy(client, processId, process);
            }
            catch (ArgumentException)
            {
                // Prozess ist bereits beendet
                return null;
            }
            catch (Exception error)
            {
                Trace.TraceWarning("Client-Process {0} von {1} konnte nicht ermittelt werden: {2}", processId, client.Name, error);
            }
            return new ClientProxy(client, processId, null);
        }

        public int ProcessId { get; }

        public string Name { get; private set; }

        public Guid Id { get; }

        public ILocalClient Client { get; }

        public bool HasExited { get; private set; }

        public bool IsRemote { get; }

        private void OnProcessExited(object sender, EventArgs e)
        {
            HasExited = true;
            var process = sender as Process;
            if (process != null)
            {
                process.Exited -= OnProcessExited;
                process.Dispose();
            }
        }
    }
}
