using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace DrariRia
{
    /// <summary>
    ///     Businessklasse eines Person-StrassenAnschrift
    /// </summary>
    [Serializable]
    [DisplayName("Straßenanschrift")]
    [PropertyDisplayOrder("Strasse|Nummer|Zusatz|PLZ|Ort|Gemeinde|Bundesland|Land")]
    public class StrassenAnschrift : Anschrift
    {
        #region Konstruktoren

        /// <summary>
        ///     Konstruktor
        /// </summary>
        public StrassenAnschrift()
        {
        }

        #endregion

        #region Öffentliche Eigenschaften

        private GeoData geoData;
        private bool geoDataLoaded;
        /// <summary>
        /// Plain flag that raises no change notification and does not set Changed, unlike the other
        /// setters.
        /// </summary>
        public bool GeoDataLoaded
        {
            get { return geoDataLoaded; }
            set { geoDataLoaded = value; }
        }
        public GeoData GeoData
        {
            get { return geoData; }
            set
            {
                // Goes through SetProperty, unlike the address fields below, which set Changed and
                // raise PropertyChanged by hand.
                SetProperty(ref geoData, value, "GeoData");
            }
        }


        [DisplayName("Straße")]
        public virtual string Strasse
        {
            get { return _strasse; }
            set
            {
                // The comparison is by string value, so assigning an equal value neither marks the
                // address changed nor raises an event.
                if (_strasse != value)
                {
                    _strasse = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Strasse"));
                }
            }
        }

        public virtual string Hausnummer
        {
            get { return _hausnummer; }
            set
            {
                if (_hausnummer != value)
                {
                    _hausnummer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Hausnummer"));
                }
            }
        }

        public virtual string HausnummerZusatz
        {
            get { return _hausnummerZusatz; }
            set
            {
                if (_hausnummerZusatz != value)
                {
                    _hausnummerZusatz = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("HausnummerZusatz"));
                }
            }
        }

        [DisplayName("Zusatz")]
        public virtual string Zusatz
        {
            get { return _zusatz; }
            set
            {
                if (_zusatz != value)
                {
                    _zusatz = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Zusatz"));
                }
            }
        }
        #endregion

        #region Überschriebene Methoden

        /// <summary>
        ///     Gibt die Anschrift als Zeichenkette zurück.
        /// </summary>
        /// <returns>
        ///     Eine System.String, die die Anschrift enthält.
        /// </returns>
        public override string ToString()
        {
            // A null Land leaves a blank where the country code goes; example: "Hauptstr 1a ; DE
            // 12345 Berlin".
            return Strasse + " " + Hausnummer + HausnummerZusatz + " " + Zusatz + "; " + (Land != null ? Land.ISOCode2 : null) + " " + PLZ + " " + Ort;
        }

        #endregion

        #region Überschriebene Equals Methoden

        /// <summary>
        ///     Bestimmt, ob zwei System.Object-Instanzen gleich sind.
        /// </summary>
        /// <param name="x">Das erste zu vergleichende System.Object.</param>
        /// <param name="y">Das zweite zu vergleichende System.Object.</param>
        /// <returns>
        ///     True, wenn die Instanzen gleich sind; andernfalls false.
        /// </returns>
        public static bool BaseObjectEquals(StrassenAnschrift x, StrassenAnschrift y)
        {
            // Treats null and empty arrays as equal and ignores no property.
            return BaseObjectEquals(x, y, true);
        }


        /// <summary>
        ///     Bestimmt, ob zwei System.Object-Instanzen gleich sind.
        /// </summary>
        /// <param name="x">Das erste zu vergleichende System.Object.</param>
        /// <param name="y">Das zweite zu vergleichende System.Object.</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">Zuweisung ob null und ein leereres Array als gleich angesehen werden</param>
        /// <param name="ignoreProperty">Eine Funktion, die die zu ignorierende Eigenschaft bestimmt</param>
        /// <returns>
        ///     True, wenn die Instanzen gleich sind; andernfalls false.
        /// </returns>
        public new static bool BaseObjectEquals(StrassenAnschrift x, StrassenAnschrift y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            // Same reference, including both null, counts as equal before any null check.
            if (ReferenceEquals(x, y))
                return true;
            if ((x == null) || (y == null))
                return false;

            //Prüfe Basisklasse
            if (!Anschrift.BaseObjectEquals(x, y, treatNullAndEmptyArrayAsEqual, ignoreProperty))
                return false;

            //Prüfe eigene Properties
            if (!((ignoreProperty != null && ignoreProperty("Strasse")) || x.Strasse == y.Strasse))
                return false;
            // Each field counts as equal if ignoreProperty names it; otherwise strings are
            // compared by value, with null not equal to "".
            if (!((ignoreProperty != null && ignoreProperty("Hausnummer")) || x.Hausnummer == y.Hausnummer))
                return false;
            if (!((ignoreProperty != null && ignoreProperty("HausnummerZusatz")) || x.HausnummerZusatz == y.HausnummerZusatz))
                return false;
            if (!((ignoreProperty != null && ignoreProperty("Zusatz")) || x.Zusatz == y.Zusatz))
                return false;

            return true;
        }
        #endregion

        #region Fields
        private string _strasse;
        private string _hausnummer;
        private string _hausnummerZusatz;
        private string _zusatz;
        #endregion
    }
}
