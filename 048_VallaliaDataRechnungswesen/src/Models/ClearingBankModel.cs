/*
 * Stores one clearing run for a bank account with its total, the clearing file as XML and a
 * protocol as bytes; the Has flags are false for blank XML or for a null or empty protocol.
 */
using System;

namespace Vallalia.Data.Rechnungswesen.Models
{
    [Serializable]
    public class ClearingBankModel
    {
        public long Id { get; set; }
        public string Identifier { get; set; }
        public DateTime Datum { get; set; }
        public string BankKontoNummer { get; set; }
        public string BankKontoName { get; set; }
        public decimal TransactionSum { get; set; }
        public string ClearingDateiAsXml { get; set; }
        public byte[] ClearingProtokoll { get; set; }
        public bool HasClearingDatei => !string.IsNullOrWhiteSpace(ClearingDateiAsXml);
        public bool HasClearingProtokoll => !(ClearingProtokoll is null) && ClearingProtokoll.Length > 0;
    }
}
