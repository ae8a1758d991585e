/*
 * Event data telling a booking mask which actions to take. The flag values combine, so
 * DirectSaveDokumentToBuchung | FocusBuchungsmaske is 5, and None is 0.
 */
using System;

namespace Vallalia.Rechnungswesen.Maske.Dokumente.Views
{
    public class TransferBookingInformEventArgs : EventArgs
    {
        [Flags]
        public enum InformTypes
        {
            None = 0,

            DirectSaveDokumentToBuchung = 1,

            DirectGiveDokumentToPool = 2,

            FocusBuchungsmaske = 4
        }

        public TransferBookingInformEventArgs(InformTypes inform)
        {
            Inform = inform;
        }

        public InformTypes Inform { get; }
    }
}
