/*
 * Identifies one posting by period number, entry kind and entry number. The three values are fixed
 * at construction and alone define equality, the hash code and the text key.
 */
using System;

namespace Vallalia.Archiv.Kontenzuordnung
{
#region Serializable KontenzuordnungBuchung

    /// <summary>
    /// Kontenzuordnung einer Buchung
    /// </summary>
    [Serializable]
    public class KontenzuordnungBuchung : ICloneable, IEquatable<KontenzuordnungBuchung>
    {
        [CLSCompliant(false)]
        public KontenzuordnungBuchung(uint zeitraumnummer, char erfassungsArt, uint erfassungsNummer)
        {
            this.Erfassungsnummer = erfassungsNummer;
            this.Zeitraumsnummer = zeitraumnummer;
            this.ErfassungsArt = erfassungsArt;
        }

        /// <summary>
        /// Gibt die ZeitraumsNummer zurück.
        /// </summary>
        [CLSCompliant(false)]
        public uint Zeitraumsnummer{get;}

        /// <summary>
        /// Gibt die Erfassungsnummer zurück.
        /// </summary>
        [CLSCompliant(false)]
        public uint Erfassungsnummer { get; }

        /// <summary>
        /// Gibt die Erfassungsart zurück.
        /// </summary>
        public char ErfassungsArt { get; }

        /// <summary>
        /// Gibt die Erfassung im Form Artnumer (z.B. 'B123456') zurück
        /// </summary>
        public string Erfassung
        {
            get
            {
                // The char and the number are joined as text: kind 'B' with number 123456 gives
                // "B123456".
                return ErfassungsArt + Erfassungsnummer.ToString();
            }
        }

        public string GetKey()
        {
            // The period is added in front with a separator: period 7, kind 'B' and number 123456
            // give "7;B123456". KontenzuordnungBuchungen uses this text as its table key.
            return Zeitraumsnummer + ";" + ErfassungsArt + Erfassungsnummer;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as KontenzuordnungBuchung);
        }

        public override int GetHashCode()
        {
            // Hashing the key keeps hash codes consistent with Equals, because both depend on the
            // same three values.
            return GetKey().GetHashCode();
        }

        public object Clone()
        {
            return new KontenzuordnungBuchung(Zeitraumsnummer, ErfassungsArt, Erfassungsnummer);
        }

        public bool Equals(KontenzuordnungBuchung other)
        {
            // Null compares unequal.
            if (other == null) return false;

            if (this.Zeitraumsnummer != other.Zeitraumsnummer) return false;
            if (this.ErfassungsArt != other.ErfassungsArt) return false;
            if (this.Erfassungsnummer != other.Erfassungsnummer) return false;

            return true;
        }
    }
    #endregion

}
