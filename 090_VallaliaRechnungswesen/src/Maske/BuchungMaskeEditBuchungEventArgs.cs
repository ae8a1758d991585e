/*
 * Event data carrying one booking number, which is fixed at construction and cannot change
 * afterwards.
 */
using System;

namespace Vallalia.Rechnungswesen.Maske
{
    [Serializable]
    public class BuchungMaskeEditBuchungEventArgs : EventArgs
    {
        private readonly long buchungNr;

        public BuchungMaskeEditBuchungEventArgs(long buchungNr)
        {
            this.buchungNr = buchungNr;
        }

        public long BuchungNr { get { return this.buchungNr; } }
    }
}
