/*
 * Serializable event data pairing one BuchungBilanzBase with a set of texts; both arguments must
 * be non-null, and the texts are copied into a list this instance owns.
 */
using Vallalia.BusinessObjects;
using System;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen.Maske
{
    [Serializable]
    public class BuchungMaskeSetBerechnungChangingInfoEventArgs : EventArgs
    {
        readonly BuchungBilanzBase buchung;
        readonly List<string> changingTexte;

        public BuchungMaskeSetBerechnungChangingInfoEventArgs(BuchungBilanzBase buchung, IEnumerable<string> changingTexte)
        {
            if (buchung == null)
            {
                throw new ArgumentNullException("buchung");
            }
            if (changingTexte == null)
            {
                throw new ArgumentNullException("changingTexte");
            }
            this.buchung = buchung;
            // The sequence is enumerated once here; later changes to the caller's source do not
            // reach this list.
            this.changingTexte = new List<string>(changingTexte);
        }

        public BuchungBilanzBase Buchung
        {
            get { return this.buchung; }
        }

        public List<string> ChangingTexte
        {
            get { return this.changingTexte; }
        }
    }
}
