using System;

namespace Vallalia.BankFinaGem.Loader
{
    /// <summary>
    /// Address data of a municipality. Every string setter trims its value and stores null as
    /// given. Every getter returns an empty string instead of null.
    /// </summary>
    [Serializable]
    public class GemeindeAdresse : GemeindeBasis
    {
        /// <summary>
        /// Bundesland-Nummer
        /// </summary>
        private string bundeslandNr;
        /// <summary>
        /// Kreisnummer
        /// </summary>
        private string kreisNr;
        /// <summary>
        /// Gemeindenummer
        /// </summary>
        private string gemeindeNr;
        /// <summary>
        /// Amtliche Gemeindenummer (höchstens 8 Zeichen).
        /// </summary>
        private string gemeindeId;
        /// <summary>
        /// 9-stellige Kennziffer (numerisch) des Bundesfinanzamts.
        /// </summary>
        private string bundesfinanzamtnummer;
        /// <summary>
        /// PLZ mit Gemeindename
        /// </summary>
        private string gemeindeNamePLZ;
        /// <summary>
        /// Gemeindename (ohne Zusätze).
        /// </summary>
        private string gemeindeName;
        /// <summary>
        /// PLZ mit Ort
        /// </summary>
        private string ortPLZ;
        /// <summary>
        /// Ort
        /// </summary>
        private string gemeindeOrt;
        /// <summary>
        /// In dieser Eigenschaft findet sich ein Unterscheidungsmerkmal, ob es sich bei Eintrag für ein männlich (M) oder
        /// weiblich (W) angesprochene gehandelt hat.
        /// </summary>
        private string anredeSchluesselGemeinde;
        /// <summary>
        /// Dieses Feld beinhaltet die Anrede des Empfängers (Herr, Frau oder Firma).
        /// </summary>
        private string anredeBezeichnung;
        /// <summary>
        /// Straße
        /// </summary>
        private string gemeindeStrasse;
        /// <summary>
        /// Hier wird der Name des Kreises geliefert, dem die Gemeinde unterstellt ist.
        /// </summary>
        private string gemeindeKreisname;
        /// <summary>
        /// Schlüssel des zuständigen Amtsgerichts.
        /// </summary>
        private string gemeindeAmtsgerichtSchluessel;


        /// <summary>
        /// Bundesland-Nummer
        /// </summary>
        public string BundeslandNr
        {
            // Callers never see null here, even when the field was never set.
            get { return bundeslandNr ?? string.Empty; }
            // Null is kept as null. Only non-null values are trimmed.
            set { bundeslandNr = value?.Trim(); }
        }
        /// <summary>
        /// Kreisnummer
        /// </summary>
        public string KreisNr
        {
            get { return kreisNr ?? string.Empty; }
            set { kreisNr = value?.Trim(); }
        }
        /// <summary>
        /// Gemeindenummer
        /// </summary>
        public string GemeindeNr
        {
            get { return gemeindeNr ?? string.Empty; }
            set { gemeindeNr = value?.Trim(); }
        }
        /// <summary>
        /// Hier steht dann die amtliche Gemeindenummer (die aus der Bankdatei)
        /// </summary>
        public string GemeindeId
        {
            get { return gemeindeId ?? string.Empty; }
            // The length limit is checked after trimming, so surrounding spaces do not count
            // toward the eight characters.
            set
            {
                gemeindeId = value?.Trim();
                // The trimmed value is already stored when this throws, so the object keeps a
                // value longer than eight characters. The limit counts characters only and does
                // not check that they are digits.
                if (gemeindeId?.Length > 8) throw new NotSupportedException("Die Gemeindenummer darf maximal 99.999.999 sein: " + gemeindeId);
            }
        }
        /// <summary>
        /// 9-stellige Kennziffer (numerisch) des Bundesfinanzamts.
        /// </summary>
        public string Bundesfinanzamtnummer
        {
            get { return bundesfinanzamtnummer ?? string.Empty; }
            set { bundesfinanzamtnummer = value?.Trim(); }
        }
        /// <summary>
        /// PLZ mit Gemeindename
        /// </summary>
        public string GemeindeNamePLZ
        {
            get { return gemeindeNamePLZ ?? string.Empty; }
            set { gemeindeNamePLZ = value?.Trim(); }
        }
        /// <summary>
        /// Gemeindename (ohne Zusätze).
        /// Beinhaltet den Gemeindename, in dem die Körperschaft domiziliert ist
        /// </summary>
        public string GemeindeName
        {
            get { return gemeindeName ?? string.Empty; }
            set { gemeindeName = value?.Trim(); }
        }
        /// <summary>
        /// PLZ mit Ort
        /// </summary>
        public string OrtPLZ
        {
            get { return ortPLZ ?? string.Empty; }
            set { ortPLZ = value?.Trim(); }
        }
        /// <summary>
        /// Ort
        /// </summary>
        public string GemeindeOrt
        {
            get { return gemeindeOrt ?? string.Empty; }
            set { gemeindeOrt = value?.Trim(); }
        }
        /// <summary>
        /// In dieser Eigenschaft findet sich ein Unterscheidungsmerkmal, ob es sich bei Eintrag für ein männlich (M) oder
        /// weiblich (W) angesprochene gehandelt hat.
        /// </summary>
        public string AnredeSchluesselGemeinde
        {
            get { return anredeSchluesselGemeinde ?? string.Empty; }
            set { anredeSchluesselGemeinde = value?.Trim(); }
        }
        /// <summary>
        /// Dieses Feld beinhaltet die Anrede des Empfängers (Herr, Frau oder Firma).
        /// </summary>
        public string AnredeBezeichnung
        {
            get { return anredeBezeichnung ?? string.Empty; }
            set { anredeBezeichnung = value?.Trim(); }
        }
        /// <summary>
        /// Dieses Feldt enthält die Straße.
        /// </summary>
        public string GemeindeStrasse
        {
            get { return gemeindeStrasse ?? string.Empty; }
            set { gemeindeStrasse = value?.Trim(); }
        }
        /// <summary>
        /// Kreisbezeichnung (Kreis in dem die Gemeinde liegt)
        /// </summary>
        public string GemeindeKreisname
        {
            get { return gemeindeKreisname ?? string.Empty; }
            set { gemeindeKreisname = value?.Trim(); }
        }
        /// <summary>
        /// Ref auf Amsgericht
        /// </summary>
        public string GemeindeAmtsgerichtSchluessel
        {
            get { return gemeindeAmtsgerichtSchluessel ?? string.Empty; }
            set { gemeindeAmtsgerichtSchluessel = value?.Trim(); }
        }
    }
}
