using System;

namespace Vallalia.Data.Faktura.Models
{
    /// <summary>
    /// The sender printed on the invoices: name, address, contact, tax and bank data and the individual footer.
    /// Written from its caller (062's SettingsDialog, which binds these members).
    /// </summary>
    [Serializable]
    public class AbsenderEinstellungen
    {
        public string Name { get; set; }

        public string Name2 { get; set; }

        public string Strasse { get; set; }

        public string PlzOrt { get; set; }

        public string Tel { get; set; }

        public string Fax { get; set; }

        public string EMail { get; set; }

        public string Homepage { get; set; }

        public string Steuernummer { get; set; }

        public bool ShowStNr { get; set; }

        public string UStId { get; set; }

        public bool ShowUStId { get; set; }

        public string Iban { get; set; }

        public string Bic { get; set; }

        public string Bankname { get; set; }

        public IndividuelleFusszeile IndividuelleFusszeile { get; set; }
    }
}
