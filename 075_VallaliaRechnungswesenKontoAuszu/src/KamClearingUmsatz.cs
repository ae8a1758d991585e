using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Vallalia.Rechnungswesen;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    /// <summary>
    /// One transaction of a statement (an MT940 :61: line with its :86: text, or a camt/CSV entry),
    /// held as the KAMBuchung that is saved.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{BuchungsDatum:dd.MM.yy} {Betrag} {KamBuchung.SollHabenKz}")]
    public sealed class KamClearingUmsatz
    {
        /// <summary>Fields of a structured purpose text: ?NN followed by the value up to the next '?'.</summary>
        public static readonly Regex Line86DetailRegex = new Regex(@"\?(?<key>\d{2})(?<value>[^?]*)",
            RegexOptions.Compiled | RegexOptions.CultureInvariant);

        public KamClearingUmsatz(KAMBuchung buchung)
        {
            KamBuchung = buchung ?? throw new ArgumentNullException(nameof(buchung));
        }

        internal KamClearingUmsatz(string zeile61, int auszugNummer, int auszugSeite, int zeilenNummer,
            DateTime valuta, DateTime buchungsdatum, string sollHaben, string waehrung, decimal betrag,
            string buchungsschluessel, string kundenreferenz, string bankreferenz, string ursprung)
        {
            KamBuchung = new KAMBuchung
            {
                Zeile61RohDaten = zeile61,
                AuszugNummer = auszugNummer,
                AuszugSeite = auszugSeite,
                ZeilenNummer = zeilenNummer,
                ValutaDatum = valuta,
                Buchungsdatum = buchungsdatum,
                SollHabenKz = sollHaben,
                WaehrungsArt = waehrung,
                Betrag = betrag,
                Buchungsschluessel = buchungsschluessel,
                Kundenreferenz = kundenreferenz,
                Bankreferenz = bankreferenz,
                Ursprungsgebuehrenbeitrag = ursprung
            };
        }

        public KAMBuchung KamBuchung { get; }

        // The four below are read by 076's statement manager (ApplicationModel copy link/url).
        public long Id => KamBuchung.Id;

        public int AuszugNummer => KamBuchung.AuszugNummer;

        public int AuszugSeite => KamBuchung.AuszugSeite;

        /// <summary>
        /// LfdNr of the assignment chosen for this transaction (0: none).
        /// </summary>
        public int ZuordnungLfdNr { get; set; }

        public DateTime BuchungsDatum => KamBuchung.Buchungsdatum;

        public decimal Betrag => KamBuchung.Betrag;

        /// <summary>The purpose text (:86: without the transaction code).</summary>
        public string Text
        {
            get => KamBuchung.Verwendungszweck;
            set => KamBuchung.Verwendungszweck = value;
        }

        // Fields the statement does not carry (its key, the booking made from it, the search entry,
        // the state) are left out of the comparison.
        private static bool IsProcessingField(string name) =>
            name == "KontoauszugId" || name == "Vervollstaendigungsart" || name == "BuchungBilanzBaseId"
            || name == "SuchEintragId" || name == "BuchungStatus";

        public bool Equals(KamClearingUmsatz other) =>
            other != null && KAMBuchung.BaseObjectEquals(KamBuchung, other.KamBuchung, true, IsProcessingField);

        public bool EqualsWithoutZeilenNummer(KamClearingUmsatz other) =>
            other != null && KAMBuchung.BaseObjectEquals(KamBuchung, other.KamBuchung, true,
                p => p == "ZeilenNummer" || IsProcessingField(p));
    }
}
