/*
 * One ZM export line, holding an amount, a UStId number, a ZM art and an optional Personenkonto
 * id, and keeping a reference to the posting it was created from.
 */
using Vallalia.Rechnungswesen;
using System;

namespace Vallalia.Fibu.Voranmeldung.Models
{
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("UStIdNummer: {UStIdNummer}, Betrag: {Betrag}, Art: {ZMArt}")]
    public class ZMUStIdBuchung
    {
        public UStVASecondBuchung UStVASecondBuchung { get; }

        public ZMUStIdBuchung(UStVASecondBuchung uStVASecondBuchung)
        {
            UStVASecondBuchung = uStVASecondBuchung;
        }

        public decimal Betrag { get; set; }
        public string UStIdNummer { get; set; }
        public ZMArt ZMArt { get; set; }
        public long? PersonenkontoId { get; set; }
    }
}
