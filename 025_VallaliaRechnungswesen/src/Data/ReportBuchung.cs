namespace Vallalia.Rechnungswesen.Data
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// One printed line of a posting in the journal reports (FibuErf, BilanzUmb): the posting itself, or
    /// one of its extra amounts (tax, discount, transfer parts) on a line of its own. Written from its
    /// callers (ReportDataManagerFibuErf, ReportDataManager.BilanzUmb.Calculate, ReportDataManager.FibuKto), not in the
    /// first commit; ReportDataManager.GetBuchungValue reads a column's value from it.
    /// </summary>
    public sealed class ReportBuchung
    {
        private readonly BuchungBilanzBase buchung;
        private readonly BuchungBilanzZusatzBetr zusatz;
        private readonly BuchungBilanzZusatzBetraege zusatzBetraege;

        private ReportBuchung(BuchungBilanzBase buchung, BuchungBilanzZusatzBetr zusatz, BuchungBilanzZusatzBetraege zusatzBetraege)
        {
            this.buchung = buchung ?? throw new ArgumentNullException(nameof(buchung));
            this.zusatz = zusatz;
            this.zusatzBetraege = zusatzBetraege;
        }

        /// <summary>The posting the line belongs to.</summary>
        public BuchungBilanzBase Buchung
        {
            get { return this.buchung; }
        }

        /// <summary>The extra amount this line shows, null for the posting's own line.</summary>
        public BuchungBilanzZusatzBetr Zusatz
        {
            get { return this.zusatz; }
        }

        /// <summary>All extra amounts of the posting (null when the posting carries none).</summary>
        public BuchungBilanzZusatzBetraege ZusatzBetraege
        {
            get { return this.zusatzBetraege; }
        }

        /// <summary>The posting's own line (sorting reads the values of this line).</summary>
        public static ReportBuchung CreateBuchung(IBuchung buchung)
        {
            if (buchung == null)
                throw new ArgumentNullException(nameof(buchung));
            // The journals' postings are BuchungBilanzBase objects that implement IBuchung.
            return new ReportBuchung((BuchungBilanzBase)buchung, null, buchung.ZusatzBetraege);
        }

        /// <summary>
        /// The posting's own line, then one line per extra amount that is not deleted.
        /// </summary>
        public static IEnumerable<ReportBuchung> CreateBuchungen(BuchungBilanzBase buchung, BuchungBilanzZusatzBetraege zusatzBetraege)
        {
            yield return new ReportBuchung(buchung, null, (buchung as IBuchung)?.ZusatzBetraege);
            if (zusatzBetraege == null)
                yield break;
            // guess: every stored extra amount prints on a line of its own, in the order of its type
            List<BuchungBilanzZusatzBetr> zusaetze = zusatzBetraege.GetZusaetze();
            zusaetze.Sort((x, y) => x.Typ.CompareTo(y.Typ));
            foreach (BuchungBilanzZusatzBetr zusatz in zusaetze)
                yield return new ReportBuchung(buchung, zusatz, zusatzBetraege);
        }

        /// <summary>
        /// The account (gegenkonto false) or contra account (true) of the line: an extra amount's line books
        /// its own account against the posting's contra account.
        /// </summary>
        public long GetKontoId(bool gegenkonto)
        {
            if (gegenkonto)
                return this.buchung.GKontoId;
            return this.zusatz != null ? this.zusatz.KontoId : this.buchung.KontoId;
        }
    }
}
