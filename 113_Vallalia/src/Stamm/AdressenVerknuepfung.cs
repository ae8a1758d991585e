/*
 * Holds one link between two addresses together with its relationship name and direction. A link
 * is built either around an already loaded Adresse or, internally, from the two address codes.
 * Invert turns a stored link into the same relationship seen from the other address. The display
 * properties read through to the linked address and are null while none is attached.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Eine Adressenverknüpfung
    /// </summary>
    [DebuggerDisplay("{Adresscode,nq} {Direkt ? \"->\" : \"<-\" ,nq} {VerknuepfteAdresse?.ToString() ?? Verknuepfung,nq} ({Beziehung,nq})")]
    [Serializable]
    public class AdressenVerknuepfung
    {

        /// <summary>
        /// Konstruktor
        /// </summary>
        public AdressenVerknuepfung(Adresse adresse, string bezug, bool direkt)
        {
            verknuepfteAdresse = adresse;
            beziehung = bezug;
            this.direkt = direkt;
        }

        /// <summary>
        /// Links created from codes always start as direct; Invert or the Direkt setter can make
        /// them indirect.
        /// </summary>
        internal AdressenVerknuepfung(string adresscode, string verknuepfung, string bezug)
        {
            this.adresscode = adresscode;
            this.verknuepfung = verknuepfung;
            beziehung = bezug;
            direkt = true;
        }

        private string beziehung;

        /// <summary>
        /// Beziehung
        /// </summary>
        public string Beziehung
        {
            get { return beziehung; }
            set { beziehung = value; }
        }

        private bool direkt;

        /// <summary>
        /// Direkt
        /// </summary>
        public bool Direkt
        {
            get { return direkt; }
            set { direkt = value; }
        }

        /// <summary>
        /// This is null for links built from codes until an address is set, and FullName and
        /// TitelNameVorname return null meanwhile.
        /// </summary>
        private Adresse verknuepfteAdresse;

        /// <summary>
        /// VerknuepfteAdresse
        /// </summary>
        public Adresse VerknuepfteAdresse
        {
            get { return verknuepfteAdresse; }
            set { verknuepfteAdresse = value; }
        }

        /// <summary>
        ///  Name
        /// </summary>
        [DisplayName("Name, Vorname")]
        [Bindable(true)]
        public string FullName => verknuepfteAdresse?.NameVorname;


        /// <summary>
        ///  Name
        /// </summary>
        [DisplayName("Name, Vorname")]
        [Bindable(true)]
        public string TitelNameVorname => verknuepfteAdresse?.TitelNameVorname;


        /// <summary>
        /// Liefert true, wenn es sich um eine Korrespondenzbezihung handelt
        /// </summary>
        public bool IsKorrespondenz => string.Equals(Beziehung, "Korrespondenz", StringComparison.OrdinalIgnoreCase);


        /// <summary>
        /// Code of the other address in a code-based link; the public constructor leaves this field
        /// and adresscode null.
        /// </summary>
        private string verknuepfung;

        internal string Verknuepfung
        {
            get { return verknuepfung; }
            set { verknuepfung = value; }
        }

        private string adresscode;

        internal string Adresscode
        {
            get { return adresscode; }
            set { adresscode = value; }
        }

        /// <summary>
        /// Führt die Umkehrung der Verknüpfung durch 
        /// </summary>
        internal AdressenVerknuepfung Invert(Adresse adresse = null)
        {
            // Swaps the two codes, flips the direction and keeps the relationship. For example,
            // Adresscode A, Verknuepfung B, Direkt true becomes Adresscode B, Verknuepfung A,
            // Direkt false. The given address becomes the linked one, which stays null when none
            // is passed.
            return new AdressenVerknuepfung(verknuepfung, adresscode, beziehung)
            {
                direkt = !direkt,
                verknuepfteAdresse = adresse
            };
        }

        /// <summary>
        /// Liefert die im Kontaktmanager eingestellten Standardbeziehungen
        /// </summary>
        public static string[] GetStandardBeziehungen()
        {
            // A new array is built on every call, so a caller may change its copy without
            // affecting later calls. The list includes Korrespondenz, the value that
            // IsKorrespondenz matches without regard to case.
            return new string[] {"Ehemann", "Steuerpflichtiger", "Ehefrau", "Kind", "Korrespondenz", 
                "privat", "geschäftlich", "Berater", "Rechtsanwalt", "Geschäftsführer", "Gesellschafter", 
                "Aufsichtsrat", "Vorstand", "Beirat", "Arbeitgeber", "Rechnungsempfänger", "Korrespondenzanwalt", 
                "Gegner", "Gegenanwalt", "Gericht", "Sachverständiger", "Verein", "Agentur für Arbeit", "Vermieter", 
                "Gläubiger", "Schuldner", "Versicherung", "Krankenkasse", "Filiale", "Hauptapotheke", "sonstig", 
                "Buchhaltung", "Bankberater", "Rechtsnachfolger" };
        }
    }
}
