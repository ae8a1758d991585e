/*
 * Holds the invoice currency and its tax lines and computes the gross, tax and net totals from
 * those lines each time one is read.
 */
using System.Collections.Generic;

namespace vallalia.TorderelTransfer
{
    /// <summary>
    /// zur Darstellung des gesamten Rachnungsbetrages
    /// </summary>
    public sealed class TotalAmount
    {

        /// <summary>
        /// Konstruktor
        /// </summary>
        public TotalAmount(string currency, IEnumerable<TaxLine> taxLines)
        {
            Currency = currency;
            // The sequence is stored rather than copied and is enumerated again on every total
            // read, so it has to give the same lines each time.
            TaxLines = taxLines;
        }
        public string Currency { get; }

        /// <summary>
        ///  bruttobetrag Gesamtsumme
        /// </summary>
        public decimal BruttobetragGesamt
        {
            get
            {
                var dec = default(decimal);
                foreach ( var line in TaxLines )
                    dec += line.Bruttobetrag;
                return dec;
            }
        }

        /// <summary>
        /// nettobetrag Gesamtsumme
        /// </summary>
        public decimal NettobetragGesamt
        {
            get
            {
                // Net is derived rather than summed: gross 226.00 minus tax 26.00 gives 200.00,
                // and each read enumerates TaxLines twice.
                return BruttobetragGesamt - SteuerbetragGesamt;
            }
        }

        /// <summary>
        /// steuerbetrag Gesamtsumme
        /// </summary>
        public decimal SteuerbetragGesamt
        {
            get
            {
                var dec = default(decimal);
                foreach ( var line in TaxLines )
                    dec += line.Steuerbetrag;
                return dec;
            }
        }

        public IEnumerable<TaxLine> TaxLines { get; }
    }
}
