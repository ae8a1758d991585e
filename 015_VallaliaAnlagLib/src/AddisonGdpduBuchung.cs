/*
 * An immutable, serializable record of one asset booking taken from an Addison GDPdU import. It
 * holds the asset number and name, the booking type, the date and the amount. The fields are
 * readonly and set only in the constructor, so every property is read-only.
 */
using System;
using Vallalia.Rechnungswesen;
using System.Diagnostics.CodeAnalysis;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public class AddisonGdpduBuchung
    {
        private readonly long wgNummer;
        private readonly string wgBezeichnung;
        private readonly AfaWgBuchungsart buchungsart;
        private readonly DateTime buchungsdatum;
        private readonly decimal betrag;

        /// <summary>
        /// Stores the arguments unchanged. Nothing is checked, so a null name or a default date is
        /// kept as given.
        /// </summary>
        public AddisonGdpduBuchung(long wgNummer, string wgBezeichnung, AfaWgBuchungsart buchungsart, DateTime buchungsdatum, decimal betrag)
        {
            this.wgNummer = wgNummer;
            this.wgBezeichnung = wgBezeichnung;
            this.buchungsart = buchungsart;
            this.buchungsdatum = buchungsdatum;
            this.betrag = betrag;
        }

        public long WgNummer
        {
            get { return wgNummer; }
        }

        public string WgBezeichnung
        {
            get { return wgBezeichnung; }
        }

        public AfaWgBuchungsart Buchungsart
        {
            get { return buchungsart; }
        }

        public DateTime Buchungsdatum
        {
            get { return buchungsdatum; }
        }

        public decimal Betrag
        {
            get { return betrag; }
        }
    }
}
