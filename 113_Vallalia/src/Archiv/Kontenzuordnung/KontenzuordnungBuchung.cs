/*
 * Identifies one posting by period number, entry kind character and entry number, all fixed at
 * construction. Equals compares the same three values that GetKey joins into a string, and the
 * hash code comes from that key, so equal instances hash alike. The key string is what
 * KontenzuordnungBuchungen uses to store postings. Clone builds a new instance from the three
 * stored values.
 */
using System;

namespace Vallalia.Archiv.Kontenzuordnung
{
    [Serializable]
    public class KontenzuordnungBuchung : ICloneable, IEquatable<KontenzuordnungBuchung>
    {
        private uint erfNummer;
        private uint zrNummer;
        private char erfArt;

        [CLSCompliant(false)]
        public KontenzuordnungBuchung(UInt32 zeitraumnummer, char erfassungsArt, UInt32 erfassungsNummer)
        {
            this.erfNummer = erfassungsNummer;
            this.zrNummer = zeitraumnummer;
            this.erfArt = erfassungsArt;
        }

        [CLSCompliant(false)]
        public UInt32 Zeitraumsnummer
        {
            get 
            {
                return (zrNummer);
            }
        }
        
        [CLSCompliant(false)]
        public UInt32 Erfassungsnummer
        {
            get
            {
                return (erfNummer);
            }
        }

        public char ErfassungsArt
        {
            get
            {
                return (erfArt);
            }
        }

        /// <summary>
        /// Joins kind and number with no separator, so kind 'B' with number 42 gives "B42".
        /// </summary>
        public string Erfassung
        {
            get
            {
                return (erfArt.ToString() + erfNummer.ToString());
            }
        }

        /// <summary>
        /// Puts the period first, then a semicolon, then kind and number: period 3, kind 'B',
        /// number 42 gives "3;B42". The separator keeps the period digits apart from the entry
        /// number, so postings with different periods get different keys.
        /// </summary>
        public string GetKey()
        {
            return (zrNummer + ";" + erfArt.ToString() + erfNummer);
        }

        public override bool Equals(object obj)
        {
            return (Equals(obj as KontenzuordnungBuchung));
        }

        public override int GetHashCode()
        {
            return (GetKey().GetHashCode());
        }

        #region ICloneable Member

        /// <summary>
        /// Klont die Buchung.
        /// </summary>
        /// <returns>Geklonte Buchung.</returns>
        public object Clone()
        {
            return (new KontenzuordnungBuchung(this.zrNummer, this.erfArt, this.erfNummer));
        }

        #endregion

        #region interface IEquatable<KontenzuordnungBuchung>
        /// <summary>
        /// Checks the same three fields that make up GetKey, so any two instances equal here also
        /// return the same hash code.
        /// </summary>
        public bool Equals(KontenzuordnungBuchung other)
        {
            if (other == null)
            {
                return (false);
            }

            if (this.zrNummer != other.zrNummer)
            {
                return (false);
            }

            if (this.erfArt != other.erfArt)
            {
                return (false);
            }

            if (this.erfNummer != other.erfNummer)
            {
                return (false);
            }

            return (true);
        }
        #endregion
    }
}
