using System;

namespace Vallalia.Messaging
{
    /// <summary>
    /// Eine serialisierbare Kopie der Identität eines Clients, wie sie an andere Prozesse und Hosts
    /// übertragen wird, mit dem angemeldeten Sachbearbeiter des Hosts.
    /// </summary>
    [Serializable]
    public class ClientIdentity : IMessageSender
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="ClientIdentity"/>-Klasse.
        /// </summary>
        /// <param name="client">Der Client.</param>
        /// <param name="hostClientId">Die ID des Host-Clients, für den der Client auftritt, oder Guid.Empty für die ID des Clients.</param>
        internal ClientIdentity(IClientIdentity client, Guid hostClientId) : this(client, hostClientId, null)
        {
        }

        protected ClientIdentity(IClientIdentity client, Guid hostClientId, string laufwerk)
        {
            if (client == null) throw new ArgumentNullException("client");
            Id = hostClientId == Guid.Empty ? client.Id : hostClientId;
            Laufwerk = laufwerk ?? client.Laufwerk;
            HostUrl = client.HostUrl;
            Name = client.Name;
            MachineName = client.MachineName;
            UserName = client.UserName;
            ProcessId = client.ProcessId;
            SessionId = client.SessionId;
            var sender = client as IMessageSender;
            if (sender != null) UserState = sender.UserState;
        }

        public Guid Id { get; private set; }

        public string HostUrl { get; private set; }

        public string Name { get; private set; }

        public string Laufwerk { get; private set; }

        public string MachineName { get; private set; }

        public string UserName { get; private set; }

        public int ProcessId { get; private set; }

        public int SessionId { get; private set; }

        public object UserState { get; private set; }

        public int LoggedInSbNummer { get; private set; }

        public string LoggedInSbName { get; private set; }

        /// <summary>
        /// Gibt an, ob der angemeldete Sachbearbeiter schon eingetragen wurde.
        /// </summary>
        internal bool LoginDataSet { get; private set; }

        internal void SetHostUrl(string url)
        {
            HostUrl = url;
        }

        internal void SetLoginData(int sbNummer, string sbName)
        {
            LoggedInSbNummer = sbNummer;
            LoggedInSbName = sbName;
            LoginDataSet = true;
        }

        public override string ToString()
        {
            return string.Format("{0} (PID {1}) auf {2}", Name, ProcessId, MachineName);
        }
    }
}
