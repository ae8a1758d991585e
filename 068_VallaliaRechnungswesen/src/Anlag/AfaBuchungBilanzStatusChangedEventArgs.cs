/*
 * Carries the AfaBuchungBilanz whose status changed as the payload of an event, readable through
 * the Buchung property.
 */
using System;

namespace Vallalia.Rechnungswesen.Anlag
{
    [Serializable]
    class AfaBuchungBilanzStatusChangedEventArgs : EventArgs
   {
        private AfaBuchungBilanz buchung;

        public AfaBuchungBilanzStatusChangedEventArgs(AfaBuchungBilanz buchung)
       {
            this.buchung = buchung;
        }

        public AfaBuchungBilanz Buchung => buchung;
    }
}
