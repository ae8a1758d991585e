using System;

namespace Vallalia.Data.Faktura.Models
{
    /// <summary>
    /// Die Rechte des angemeldeten Benutzers in der Faktura eines Mandanten, wie sie der Faktura-Dienst liefert
    /// (LoadMandantPrivilegesOnline). Aus den Aufrufern geschrieben: nur die Rechte, die 062 abfragt.
    /// </summary>
    [Serializable]
    public class FakturaPrivilege
    {
        /// <summary>Artikel, Artikelgruppen und Mengenbezeichnungen anlegen, ändern und löschen.</summary>
        public bool ArtikelBearbeiten { get; set; }

        /// <summary>Endgültige Rechnungen stornieren.</summary>
        public bool RechnungStornieren { get; set; }
    }
}
