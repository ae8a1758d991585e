/*
 * Builds a serializable snapshot of a balance booking, tied to the id of the statement booking it
 * belongs to. Its split bookings are nested as further snapshots. The public constructor checks
 * the id and lets the private constructor copy the shared fields. It then takes the OPOS list and
 * OSS note from the model's ZusatzInfo and turns each Teilbuchung into a snapshot through the
 * private constructor. Nested snapshots keep KamBuchungId at 0 and Teilbuchungen null.
 */
using Vallalia.BusinessObjects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    [Serializable]
    public sealed class BuchungBilanzDump
    {
        #region -=[ Properties ]=-

        public long KamBuchungId { get; set; }

        public long GKontoId { get; set; }

        public decimal Betrag { get; set; }

        public SollHabenKennzeichen SollHaben { get; set; }

        public string Belegnummer { get; set; }

        public string Belegnummer2 { get; set; }

        public string Zusatztext { get; set; }

        public long SteuerschluesselId { get; set; }

        public long KostenstelleId { get; set; }

        public long KostentraegerId { get; set; }

        public decimal Menge { get; set; }

        public DateTime Faelligdatum { get; set; }

        public bool SbExport { get; set; }

        public string IdNummerBinnenmarkt { get; set; }

        public short UStVA13B { get; set; }

        public List<BuchungZusatzinfoOpos> OposList { get; set; }

        public BuchungZusatzInfoSondermeldungOSS SondermeldungOSS { get; set; }

        public List<BuchungBilanzDump> Teilbuchungen { get; set; }

        #endregion

        #region -=[ Constructors ]=-

        /// <summary>
        /// Copies the fields every BuchungBilanzBase carries. Amount, debit/credit sign, OPOS list
        /// and OSS note are taken only when the argument is a BuchungBilanzTeil; otherwise they
        /// keep their defaults (Betrag 0, SollHaben default, OposList and SondermeldungOSS null).
        /// </summary>
        private BuchungBilanzDump(BuchungBilanzBase bilanzbuchung)
        {
            if (bilanzbuchung == null) throw new ArgumentNullException(nameof(bilanzbuchung));
            GKontoId = bilanzbuchung.GKontoId;
            Belegnummer = bilanzbuchung.Belegnummer;
            Belegnummer2 = bilanzbuchung.Belegnummer2;
            Zusatztext = bilanzbuchung.Zusatztext;
            SteuerschluesselId = bilanzbuchung.SteuerschluesselId;
            KostenstelleId = bilanzbuchung.KostenstelleId;
            KostentraegerId = bilanzbuchung.KostentraegerId;
            Menge = bilanzbuchung.Menge;
            Faelligdatum = bilanzbuchung.Faelligdatum;
            SbExport = bilanzbuchung.SbExport;
            IdNummerBinnenmarkt = bilanzbuchung.IdNummerBinnenmarkt;
            UStVA13B = bilanzbuchung.UStVA13B;
            var bilanzTeil = bilanzbuchung as BuchungBilanzTeil;
            if (bilanzTeil != null)
            {
                Betrag = bilanzTeil.Betrag;
                SollHaben = bilanzTeil.SollHaben;
                // A new list is built, so adding or removing entries in the source list later does
                // not change the snapshot; the entries themselves are shared.
                OposList = new List<BuchungZusatzinfoOpos>(bilanzTeil.ZusatzInfo.OposList);
                SondermeldungOSS = bilanzTeil.ZusatzInfo.SondermeldungOSS;
            }
        }

        /// <summary>
        /// Nur für die Deserialization
        /// </summary>
        public BuchungBilanzDump() { }

        /// <summary>
        /// The chained constructor runs first, so a null bilanzbuchung raises ArgumentNullException
        /// before the id is checked. An id of zero or below is rejected.
        /// </summary>
        public BuchungBilanzDump(long kamBuchungId, BuchungBilanzModel bilanzbuchung) : this(bilanzbuchung)
        {
            if (kamBuchungId <= 0) throw new ArgumentException("Keine KAM-Buchung-Id angegeben.", nameof(kamBuchungId));
            KamBuchungId = kamBuchungId;
            // Taken from the model's own ZusatzInfo whether or not the chained constructor already
            // set these from a BuchungBilanzTeil.
            OposList = new List<BuchungZusatzinfoOpos>(bilanzbuchung.ZusatzInfo.OposList);
            SondermeldungOSS = bilanzbuchung.ZusatzInfo.SondermeldungOSS;
            Teilbuchungen = new List<BuchungBilanzDump>(
                bilanzbuchung.Teilbuchungen.Select(i => new BuchungBilanzDump(i)));
        }

        #endregion
    }
}
