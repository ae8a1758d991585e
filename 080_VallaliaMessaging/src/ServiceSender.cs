using System;
using System.Diagnostics;

namespace Vallalia.Messaging
{
    /// <summary>
    /// Absender für Dienste, die ohne eigenen registrierten Client senden: die Nachricht wird über
    /// den Client der Host-Anwendung verteilt, deren Broadcaster das Datenverzeichnis
    /// <see cref="Laufwerk"/> verwaltet.
    /// </summary>
    [Serializable]
    public sealed class ServiceSender : IMessageSender
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="ServiceSender"/>-Klasse.
        /// </summary>
        /// <param name="dataDir">Das Datenverzeichnis (auch als UNC-Name) der Installation.</param>
        /// <param name="name">Anzeigename des Dienstes.</param>
        /// <param name="sbNummer">Nummer des Sachbearbeiters, in dessen Auftrag gesendet wird.</param>
        /// <param name="sbName">Name dieses Sachbearbeiters.</param>
        public ServiceSender(string dataDir, string name, int sbNummer, string sbName)
        {
            Id = Guid.NewGuid();
            Laufwerk = dataDir;
            Name = name;
            LoggedInSbNummer = sbNummer;
            LoggedInSbName = sbName;
            MachineName = Environment.MachineName;
            UserName = Environment.UserName;
            using (var process = Process.GetCurrentProcess())
            {
                ProcessId = process.Id;
                SessionId = process.SessionId;
            }
        }

        public Guid Id { get; private set; }

        public string HostUrl { get { return null; } }

        public string Name { get; private set; }

        public string Laufwerk { get; private set; }

        public string MachineName { get; private set; }

        public string UserName { get; private set; }

        public int ProcessId { get; private set; }

        public int SessionId { get; private set; }

        public object UserState { get; set; }

        public int LoggedInSbNummer { get; private set; }

        public string LoggedInSbName { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
