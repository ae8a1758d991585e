using System;

namespace Vallalia.BankFinaGem.Loader
{
    /// <summary>
    /// One row of the bank code list (Bankleitzahlendatei) as the importer reads it; every value is kept as
    /// the text of its column. Serializable because it travels inside <see cref="StammdatenUpdate"/>.
    /// </summary>
    [Serializable]
    public class BankDaten
    {
        public string Bankleitzahl { get; set; }
        /// <summary>
        /// "1" marks the bank's own code; other rows are branches that share it.
        /// </summary>
        public string Merkmal { get; set; }
        public string Bezeichnung { get; set; }
        public string Kurzbezeichnung { get; set; }
        public string PLZ { get; set; }
        public string Ort { get; set; }
        public string PAN { get; set; }
        public string BIC { get; set; }
        public string Pruefzifferberechnungsmethode { get; set; }
        public string Datensatznummer { get; set; }
        public string Aenderungskennzeichen { get; set; }
        public string Bankleitzahlloeschung { get; set; }
        public string NachfolgeBankleitzahl { get; set; }
        public string IbanRegel { get; set; }
    }
}
