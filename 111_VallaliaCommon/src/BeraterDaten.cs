using System;
using System.Globalization;
using System.Diagnostics;
namespace Vallalia.Common
{
    /// <summary>
    /// Klasse für Beraterdaten. <see cref="BeraterDaten"/>
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{Name} {Vorname} (Key: {Key})")]
    public class BeraterDaten
    {
        readonly int _nummer;
        readonly bool isLizenznehmer;
        readonly String key;
        string _name, _vorname, _strasseHsnr, _plz, _ort, _telefon, _telefax, _email;

        /// <summary>
        /// Erstellt ein neues Berater-Datenobjekt.
        /// </summary>
        /// <param name="nummer">BeraterNummer, bzw LiznseNummer</param>
        /// <param name="isLizenz">True, wenn die Nummer eine Lizensnummer ist, ansonsten false.</param>
        public BeraterDaten(int nummer, bool isLizenz)
        {
            this._nummer = nummer;
            this.isLizenznehmer = isLizenz;
            // The prefix keeps advisor and licence numbers apart. Number 42 gives "B42" or "L42".
            // The key is fixed at construction.
            if (isLizenz)
                key = "L" + nummer;
            else
                key = "B" + nummer;

        }
        /// <summary>
        /// Ruft die Berater-Nummer ab.
        /// </summary>
        public int Nummer
        {
            get { return _nummer; }
        }

        /// <summary>
        /// Ruft einen Wert ab, der bestimmt, ob es sich bei dieser Instanz um einen Berater handelt.
        /// </summary>
        public Boolean IsBerater { get { return !isLizenznehmer; } }
        /// <summary>
        /// Ruft einen Wert ab, der bestimmt, ob es sich bei dieser Instanz um einen Lizenznehmer handelt.
        /// </summary>
        public Boolean IsLizenz { get { return isLizenznehmer; } }

        /// <summary>
        /// Ruft den Namen des Beraters ab oder legt diesen fest.
        /// </summary>
        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// Ruft den Vornamen des Beraters ab oder legt diesen fest.
        /// </summary>
        public String Vorname
        {
            get { return _vorname; }
            set { _vorname = value; }
        }
        /// <summary>
        /// Ruft die Straße und Hausnummer des Beraters ab oder legt diese fest.
        /// </summary>
        public String StrasseHausnummer
        {
            get { return _strasseHsnr; }
            set { _strasseHsnr = value; }
        }
        /// <summary>
        /// Ruft die Postleitzahl des Beraters ab oder legt diese fest.
        /// </summary>
        public String Postleitzahl
        {
            get { return _plz; }
            set { _plz = value; }
        }
        /// <summary>
        /// Ruft das Ort des Beraters ab oder legt diese fest.
        /// </summary>
        public String Ort
        {
            get { return _ort; }
            set { _ort = value; }
        }
        /// <summary>
        /// Ruft die Telefonnummer des Beraters ab oder legt diese fest.
        /// </summary>
        public String Telefon
        {
            get { return _telefon; }
            set { _telefon = value; }
        }
        /// <summary>
        /// Ruft die Faxnummer des Beraters ab oder legt diese fest.
        /// </summary>
        public String Telefax
        {
            get { return _telefax; }
            set { _telefax = value; }
        }
        /// <summary>
        /// Ruft die Email-Adresse des Beraters ab oder legt diese fest.
        /// </summary>
        public String Email
        {
            get { return _email; }
            set { _email = value; }
        }
        /// <summary>
        /// Ruft die Postleitzahl und den Ort des Beraters ab oder legt diese fest.
        /// </summary>
        public String PostleitzahlOrt
        {
            // Trim drops the joining space when one part is empty or null. For example, only Ort
            // "Bonn" gives "Bonn".
            get { return (_plz + " " + _ort).Trim(); ; }
            set { SetPlzOrt(value); }
        }
        /// <summary>
        /// Ruft einen eindeutigen Schlüssel für diese Instanz ab.
        /// </summary>
        public String Key { get { return key; } }
        /// <summary>
        /// Gibt den kompletten namen zurück.
        /// </summary>
        /// <returns>Kompletter Name.</returns>
        public string GetFullName()
        {
            // Trim drops the joining space when the first or last name is empty or null.
            return (_vorname + " " + _name).Trim();
        }
        /// <summary>
        /// Legt die Postleitzahl und den Ort fest.
        /// </summary>
        /// <param name="PlzOrt">Daten in der Form PLZ Ort</param>
        internal void SetPlzOrt(string PlzOrt)
        {

            int plz = 0;
            // Both parts are cleared first, so no earlier value survives a failed or short input.
            _plz = string.Empty;
            _ort = string.Empty;
            // Input shorter than five characters gives no postcode. A null value
            // throws here.
            if (PlzOrt.Length >= 5)
            {
                // NumberStyles.None accepts only the digits 0-9, so a leading space or sign means
                // no postcode is taken. Five digits always fit in an int.
                if (int.TryParse(PlzOrt.Substring(0, 5), NumberStyles.None, CultureInfo.CurrentCulture.NumberFormat, out plz))
                {
                    _plz = PlzOrt.Substring(0, 5);
                }
            }
            // das Leerzeichen wird auch entfernt
            if (_plz.Length > 0)
                _ort = PlzOrt.Substring(5).Trim();
            else
                _ort = PlzOrt.Trim();
        }
    }
}
