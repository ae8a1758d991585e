/*
 * Event data pairing a booking with its calculation info entries, each flagged as warning or not;
 * null for either argument is rejected.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen.Maske
{
    [Serializable]
    public class BuchungMaskeSetBerechnungInfoEventArgs : EventArgs
    {
        public BuchungMaskeSetBerechnungInfoEventArgs(BuchungBilanzBase buchung, IEnumerable<(bool warnung, string infoText)> infoText)
        {
            this.Buchung = buchung ?? throw new ArgumentNullException("buchung");
            // Copies the sequence into a list once; a null sequence stays null for the check
            // below.
            var i = infoText?.ToList();
            if (i == null) throw new ArgumentNullException("infoText");
            this.InfoText = i;
        }

        public BuchungBilanzBase Buchung { get; }

        public List<(bool warnung, string infoText)> InfoText { get; }
    }
}
