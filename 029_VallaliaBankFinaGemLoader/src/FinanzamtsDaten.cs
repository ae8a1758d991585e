using System;
using System.Collections.Generic;

namespace Vallalia.BankFinaGem.Loader
{
    /// <summary>
    /// One tax office (or superior tax authority) as the importers read it from the GEMFA export, the
    /// text list or the Excel sheet; every value is kept as text. Serializable because it travels inside
    /// <see cref="StammdatenUpdate"/>.
    /// </summary>
    [Serializable]
    public class FinanzamtsDaten
    {
        public string Bundesland { get; set; }
        /// <summary>
        /// Bundesfinanzamtsnummer; empty for a superior authority.
        /// </summary>
        public string BUFA_Nr { get; set; }
        public string FinanzbehoerdeId { get; set; }
        public string IstVerteiler { get; set; }
        public string Finanzamtsname { get; set; }
        public string Ergaenzung_FAName { get; set; }
        public string Hauptstelle_BUFA_Nr { get; set; }
        public string Hauptstelle_Aussenstellen { get; set; }
        public string VorgesetzteFinanzbehoerde { get; set; }
        public string Strasse { get; set; }
        public string PLZ { get; set; }
        public string Ort { get; set; }
        public string PLZ_Grosskunden { get; set; }
        public string PLZ_Postfach { get; set; }
        public string Postfach_Nr { get; set; }
        public string Telefon { get; set; }
        public string FAX { get; set; }
        public string EMail_Adresse { get; set; }
        public string EMail_Adresse_neuerDS { get; set; }
        public string URL { get; set; }
        public string URL_neuerDS { get; set; }
        public string Oeffnungszeiten { get; set; }
        public string Bemerkung { get; set; }
        public string BLZ_oertlich { get; set; }
        public string Kontonummer_oertlich { get; set; }
        public string Bankbezeichnung_oertlich { get; set; }
        public string IBAN_oertlich { get; set; }
        public string BIC_oertlich { get; set; }
        public string Kontoinhaber_oertlich_BUFA_Nr { get; set; }
        public string BLZ_1 { get; set; }
        public string Kontonummer_1 { get; set; }
        public string Bankbezeichnung_1 { get; set; }
        public string IBAN_1 { get; set; }
        public string BIC_1 { get; set; }
        public string Kontoinhaber_1_BUFA_Nr { get; set; }
        /// <summary>
        /// The municipalities (GemeindeRef of the GEMFA export) the office is responsible for.
        /// </summary>
        public List<string> GemeindenRef { get; } = new List<string>();
    }
}
