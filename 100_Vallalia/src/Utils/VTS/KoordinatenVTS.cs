using System;

namespace Vallalia.Utils.VTS
{
    /// <summary>
    /// Der Datentyp Koordinaten vereinigt ein Koordinatensystem dessen Wertebereich von (1;1;1) bis (254;32766;254) in
    /// Hashfunktionen verwendet werden kann.
    /// 
    /// Das Koordinatensystem ist so aufgebaut, dass 1;15;15 != 15;1;15 != 15;15;1
    /// </summary>
    [Serializable]
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class KoordinatenVTS: ICloneable, IEquatable<KoordinatenVTS>
    {
        #region --- Construction -------------------------------------------------------------------------

        /// <summary>
        /// Erzeugt eine Instanz der VTS-Koordinaten und gibt die Werte 0;0;0 wieder.
        /// </summary>
        public KoordinatenVTS()
        {}

        /// <summary>
        /// Erzeugt eine Instanz der VTS-Koordinaten
        /// </summary>
        /// <param name="blatt">Blatt</param>
        /// <param name="zeile">Zeile</param>
        /// <param name="spalte">Spalte</param>
        [CLSCompliant(false)]
        public KoordinatenVTS(ushort blatt, ushort zeile, ushort spalte)
        {
            this.blatt = blatt;
            this.zeile = zeile;
            this.spalte = spalte;
        }

        #endregion
        #region --- Properties ---------------------------------------------------------------------------

        /// <summary>
        /// Blattnummer (gültiger Wertebereich der Blattnummer im VTS-Viewer = 1 .. 254)
        /// </summary>
        [CLSCompliant(false)]
        public ushort Blatt
        {
            set
            {
                if (blatt != value)
                {
                    blatt = value;
                    // Clearing the flag only on a real change keeps the cached hash code in step
                    // with the fields.
                    hashcodeValid = false;
                }
            }
            get { return blatt; }
        }

        /// <summary>
        /// Zeilennummer (gültiger Wertebereich der Zeilennummer im VTS-Viewer = 1 .. 32766)
        /// </summary>
        [CLSCompliant(false)]
        public ushort Zeile
        {
            set
            {
                if (zeile != value)
                {
                    zeile = value;
                    hashcodeValid = false;
                }
            }
            get { return zeile; }
        }

        /// <summary>
        /// Spaltennummer (gültiger Wertebereich der Spaltennummer im VTS-Viewer = 1 .. 254)
        /// </summary>
        [CLSCompliant(false)]
        public ushort Spalte
        {
            set
            {
                if (spalte != value)
                {
                    spalte = value;
                    hashcodeValid = false;
                }
            }
            get { return spalte; }
        }
        #endregion
        #region --- Methods ------------------------------------------------------------------------------

        // Umsetzung des Koordinatensystems in eine Zahl
        public long GetKey()
        {
            // The casts to long are needed because Blatt 254 times 10000000000 exceeds the int
            // range. Example: 3;12;7 gives 30000000000 + 1200000 + 7 = 30001200007.
            return (long)this.spalte + (long)this.zeile * 100000 + (long)this.blatt * 10000000000L;
        }

        /// <summary>
        /// Prüft, ob diese Koordinaten im gültigen Wertebereich der Business-Logik liegen.
        /// </summary>
        public bool IsValid
        {
            // The default constructor's 0;0;0 fails this check, as does any part left at zero.
            get { return (blatt > 0 && blatt < 255 && zeile > 0 && zeile < 32767 && spalte > 0 && spalte < 255); }
        }
        /// <summary>
        /// Diese Methode prüft, ob das Objekt obj gleich der VTSKoordinate ist.
        /// </summary>
        /// <param name="obj">VTS-Koordinate zur Prüfung auf Gleichheit</param>
        /// <returns>Booleasche Variable mit der danach ausgesagt wird, ob die beiden übergebenen Objekte gleich sind oder nicht.</returns>
        public override bool Equals(object obj)
        {
            // Null or an object of another type goes through as null and yields false.
            return Equals(obj as KoordinatenVTS);
        }
        /// <summary>
        /// Berechnet den Hashcode.
        /// </summary>
        public override int GetHashCode()
        {
            if (!hashcodeValid) { CreateHashCode(); }
            return hashCode;
        }

        /// <summary>Wandelt das Objekt in seine Stringrepräsentation.</summary>
        public override string ToString()
        {
            // Gives the same Blatt;Zeile;Spalte form as the type summary, for example 1;15;15.
            return blatt.ToString() + ";" + zeile + ";" + spalte;
        }

        /// <summary>
        /// Erzeugt eine Kopie dieser Instanz. Die Kopie ist nicht mit der Quelle verbunden
        /// und kann unabhängig zu dieser verändert werden.
        /// </summary>
        public object Clone()
        {
            // The copy gets no cached hash; it builds its own on first use.
            return new KoordinatenVTS(this.blatt, zeile, spalte);

        }

        /// <summary>
        /// Diese Methode prüft, ob das Objekt other gleich der KoordinatenVTS ist.
        /// </summary>
        /// <param name="other">VTS-Koordinate zur Prüfung auf Gleichheit</param>
        /// <returns>Booleasche Variable mit der danach ausgesagt wird, ob die beiden übergebenen Objekte gleich sind oder nicht.</returns>
        public bool Equals(KoordinatenVTS other)
        {
            return (other != null && blatt == other.blatt && zeile == other.zeile && spalte == other.spalte);
        }

        /// <summary>
        /// Within the valid range the parts never overlap: Spalte up to 254 fits bits 0 to 7, Zeile
        /// up to 32766 fits bits 8 to 22, and Blatt starts at bit 24. Example: 1;15;15 gives
        /// 16777216 + 3840 + 15 = 16781071. From Blatt 128 on, the result is negative.
        /// </summary>
        void CreateHashCode()
        {
            // blatt wird um 24, zeile um 8 und spalte um 0 Bit nach links verschoben.
            // Damit blatt, zeile und spalte über den gesamten 32 Bit Raum des hashcodes vertreten sind,
            // ist dies unbedingt notwendig.
            hashCode = (int)((this.blatt << 24) + (this.zeile << 8) + (this.spalte << 0));
            hashcodeValid = true;
        }
        #endregion
        #region --- Member Variables ---------------------------------------------------------------------
        private ushort blatt;
        private ushort zeile;
        private ushort spalte;

        /// <summary>
        /// Not serialized, so after deserialization hashcodeValid is false and GetHashCode
        /// recomputes the cache from the restored fields.
        /// </summary>
        [NonSerialized]
        private int hashCode;
        [NonSerialized]
        private bool hashcodeValid;
        #endregion
    }

}
