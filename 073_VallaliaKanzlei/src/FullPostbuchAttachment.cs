/*
 * Extends the Postbuch attachment key data with a client number, address codes for the sender and
 * recipient, an area number, a period, a shipping type and an order code, as plain settable
 * properties.
 */
using Vallalia.Kanzlei.Postbuch;
using Vallalia.Stamm.Kanzlei;

namespace Vallalia.Kanzlei
{
    [System.Serializable]
    public class FullPostbuchAttachment : PostbuchAnhangKeyInfo
    {
        public int Madantennummer { get; set; }
        public string Adresscode { get; set; }
        public string AdresscodeAbsender { get; set; }
        public string AdresscodeEmpfaenger { get; set; }

        public int BereichNr { get; set; }
        public MonatJahr Zeitraum { get; set; }
        public Versandarten Versandart { get; set; }
        public string Auftragscode { get; set; }
    }
}
