using System;

namespace Vallalia.Rechnungswesen.Data
{
    /// <summary>
    /// Was ein Klick auf eine Zelle einer Auswertung auslöst (<see cref="ReportTableCell.ActionKey"/>): die Art und das Ziel
    /// (Mandant und Id, z. B. das Konto, dessen Kontoblatt geöffnet wird). Gleich sind Schlüssel mit gleicher Art, gleichem
    /// Mandanten und gleicher Id; die Tabellenliste hält je Schlüssel eine Instanz.
    /// </summary>
    [Serializable]
    public sealed class ReportActionKey : IEquatable<ReportActionKey>
    {
        public ReportActionKey(ReportActionKeyTypes type, long mandantId, long id)
        {
            this.Type = type;
            this.MandantId = mandantId;
            this.Id = id;
        }

        /// <summary>Art der Aktion.</summary>
        public ReportActionKeyTypes Type { get; }

        /// <summary>Mandant des Ziels.</summary>
        public long MandantId { get; }

        /// <summary>Id des Ziels.</summary>
        public long Id { get; }

        public bool Equals(ReportActionKey other)
        {
            return other != null && other.Type == this.Type && other.MandantId == this.MandantId && other.Id == this.Id;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as ReportActionKey);
        }

        public override int GetHashCode()
        {
            return ((int)this.Type * 397) ^ this.MandantId.GetHashCode() * 31 ^ this.Id.GetHashCode();
        }

        public override string ToString()
        {
            return this.Type + ":" + this.MandantId + ":" + this.Id;
        }
    }
}
