/*
 * Groups an account's documents. ZhlgVer holds a PersKonto and a list of ZhlgVerBeleg items, and
 * derives totals, balance, counts and average days to payment from that list each time they are
 * read. ZhlgVerBeleg carries each document's debit and credit sums plus its invoice and payment
 * dates. The paid-document count is not derived but set through an internal setter, so the open
 * count only matches the list if callers keep the two in step.
 */
using Vallalia.Stamm;
using System;
using System.Collections.Generic;

namespace Vallalia.Fibu.OPOS
{
    [System.Diagnostics.DebuggerDisplay("Kto: {Kontonummer}, Anz.Rechn.: {AnzBelege}/{AnzBelegeZ}/{AnzBelegeO}, Tage: {DurchschnTage}, Rechnung: {SummeSoll}, Saldo: {Saldo}")]
    public class ZhlgVer
    {
        /// <summary>
        /// Created empty in the constructor and never replaced; callers add documents through the
        /// Belege property.
        /// </summary>
        private readonly List<ZhlgVerBeleg> belege;
        private PersKonto konto;
        /// <summary>
        /// Not computed from the list; it holds whatever value was last assigned.
        /// </summary>
        private int anzBelegeZ;

        public ZhlgVer()
        {
            this.belege = new List<ZhlgVerBeleg>();
        }

        public ulong Kontonummer
        {
            get { return this.Konto.Nummer; }
        }

        public decimal SummeSoll
        {
            get
            {
                decimal summe = 0;
                foreach (var beleg in Belege)
                {
                    summe += beleg.SummeSoll;
                }
                return summe;
            }
        }

        public decimal SummeHaben
        {
            get
            {
                decimal summe = 0;
                foreach (var beleg in Belege)
                {
                    summe += beleg.SummeHaben;
                }
                return summe;
            }
        }

        public Decimal Saldo
        {
            get
            {
                return this.SummeSoll-this.SummeHaben;
            }
        }

        public Int32 AnzBelege
        {
            get
            {
                return this.Belege.Count;
            }
        }

        public Int32 AnzBelegeZ
        {
            get { return this.anzBelegeZ; }
            internal set { this.anzBelegeZ = value; }
        }
        
        /// <summary>
        /// List size minus AnzBelegeZ, e.g. 5 documents with AnzBelegeZ 3 gives 2; it goes negative
        /// if AnzBelegeZ exceeds the list count.
        /// </summary>
        public Int32 AnzBelegeO
        {
            get { return this.AnzBelege-this.AnzBelegeZ; }
        }

        public Int32 DurchschnTage
        {
            get
            {
                return (DurschnittZahlungTage(this.Belege));
            }
        }
        
        public PersKonto Konto
        {
            get { return this.konto; }
            internal set { this.konto = value; }
        }

        public List<ZhlgVerBeleg> Belege
        {
            get { return this.belege; }
        }

        public bool TryGetBeleg(string beleg, out ZhlgVerBeleg item)
        {
            // Uses an ordinal comparison and returns the first match, so later duplicates are
            // never found; a null beleg matches a document whose number is null.
            item = this.Belege.Find(x => string.Equals(beleg, x.Belegnummer));
            return item != null;
        }
        
        /// <summary>
        /// Averages whole days between invoice and payment date, counting only documents whose
        /// dates are both later than DateTime.FromOADate(0); an unset default DateTime falls below
        /// that and is skipped.
        /// </summary>
        public static Int32 DurschnittZahlungTage(IEnumerable<ZhlgVerBeleg> belege)
        {
            Int32 zahlungstage = 0;
            Int32 anzZahlungstage = 0;
            foreach (var beleg in belege)
            {
                if (beleg.RechnDatum > DateTime.FromOADate(0) && beleg.ZhlgDatum > DateTime.FromOADate(0))
                {
                    // Days drops any time-of-day fraction, and a payment dated before its invoice
                    // adds negative days.
                    zahlungstage += (beleg.ZhlgDatum - beleg.RechnDatum).Days;
                    anzZahlungstage++;
                }
            }
            if (zahlungstage!=0 && anzZahlungstage!=0)
            {
                // Example: gaps of 10, 15 and 20 days give 45/3 = 15; gaps of 10 and 15 give 12.5,
                // which Math.Round turns into 12 by rounding to even.
                return (Int32)Math.Round((Double)zahlungstage/(Double)anzZahlungstage);
            }
            // Reached when no document qualifies or the day sum is zero, e.g. gaps of +5 and -5,
            // so the value returned here is always 0.
            return zahlungstage;
        }
    }

    [System.Diagnostics.DebuggerDisplay("Beleg: {Belegnummer}, Rechnung: {SummeSoll}, Saldo: {Saldo}")]
    public class ZhlgVerBeleg
    {
        private readonly string belegnummer;
        private Decimal summeSoll;
        private Decimal summeHaben;
        private DateTime zhlgDatum;
        private DateTime rechnDatum;

        /// <summary>
        /// The document number is fixed at construction, while amounts and dates are filled in
        /// later through setters.
        /// </summary>
        internal ZhlgVerBeleg(string belegnummer)
        {
            this.belegnummer = belegnummer;
        }

        public string Belegnummer
        {
            get { return this.belegnummer; }
        }
        
        public Decimal SummeSoll
        {
            get { return this.summeSoll; }
            set { this.summeSoll = value; }
        }

        public Decimal SummeHaben
        {
            get { return this.summeHaben; }
            set { this.summeHaben = value; }
        }

        public Decimal Saldo
        {
            get
            {
                return this.SummeSoll-this.SummeHaben;
            }
        }

        public DateTime RechnDatum
        {
            get { return this.rechnDatum; }
            set { this.rechnDatum = value; }
        }        

        public DateTime ZhlgDatum
        {
            get { return this.zhlgDatum; }
            set { this.zhlgDatum = value; }
        }
    }
}
