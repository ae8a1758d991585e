using System;
using Vallalia.Util;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Eine Zeile der Tabelle psqlid eines Access-Mandanten: verknüpft eine Erfassung (Zeitraum, Buchungsart,
    /// Erfassungsnummer) mit der Id ihrer Buchung in der Mandantendatenbank (PsqlId) und hält den Stand der Übergabe.
    /// </summary>
    public class PsqlIdObject
    {
        public PsqlIdObject()
        {
        }

        public PsqlIdObject(uint zeitraum, Util.Buchungsarten buchungsart)
        {
            this.Zeitraum = zeitraum;
            this.Buchungsart = buchungsart;
        }

        /// <summary>Id der Zeile in der Tabelle psqlid; 0 für eine noch nicht gespeicherte.</summary>
        public long Id { get; set; }

        public uint Zeitraum { get; set; }

        public Util.Buchungsarten Buchungsart { get; set; }

        public int Erfassung { get; set; }

        /// <summary>Id der Buchung in der Mandantendatenbank; 0, solange keine zugeordnet ist.</summary>
        public long PsqlId { get; set; }

        public PsqlIdStatus Status { get; set; }

        public DateTime PsqlDatum { get; set; }
    }
}
