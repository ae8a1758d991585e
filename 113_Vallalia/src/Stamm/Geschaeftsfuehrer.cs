/*
 * Holds one managing director record: its number, validity dates, signing authority with an amount
 * limit, and an optional linked Adresse. All setters are internal, so the values are filled in
 * from within the assembly, as GeschaeftsfuehrerManager does for each database row. The name and
 * address properties are read-only views onto the Adresse and return an empty string while no
 * Adresse is attached.
 */
using System;

namespace Vallalia.Stamm

{
    /// <summary>
    /// Geschäftsführer
    /// </summary>
    [Serializable]
    public class Geschaeftsfuehrer
    {
        /// <summary>
        /// Set from the Nummer column; GeschaeftsfuehrerCollection.GetIndex matches on this value.
        /// </summary>
        private int nummer;
        private DateTime abDatum;
        private DateTime bisDatum;
        private bool zeichnungsberechtigt;
        /// <summary>
        /// Amount limit that goes with the signing authority, read from the ZBbisBetrag column.
        /// </summary>
        private decimal zbBisBetrag;
        /// <summary>
        /// Stays null when the row has no address code; every derived name and address property
        /// then falls back to an empty string.
        /// </summary>
        private Adresse adresse;

        /// <summary>
        /// .CTOR
        /// </summary>
        public Geschaeftsfuehrer()
        {
        }

        /// <summary>
        /// Nummer
        /// </summary>
        public int Nummer
        {
            get
            {
                return this.nummer;
            }
            internal set
            {
                this.nummer = value;
            }
        }


        /// <summary>
        /// Ab Datum
        /// </summary>
        public DateTime AbDatum
        {
            get
            {
                return this.abDatum;
            }
            internal set
            {
                this.abDatum = value;
            }
        }


        /// <summary>
        /// Bis Datum
        /// </summary>
        public DateTime BisDatum
        {
            get
            {
                return this.bisDatum;
            }
            internal set
            {
                this.bisDatum = value;
            }
        }


        /// <summary>
        /// Zeichnungsberechtigt
        /// </summary>
        public bool Zeichnungsberechtigt
        {
            get
            {
                return this.zeichnungsberechtigt;
            }
            internal set
            {
                this.zeichnungsberechtigt = value;
            }
        }


        /// <summary>
        /// Zeichnungsberechtigt bis Betrag
        /// </summary>
        public decimal ZbBisBetrag
        {
            get
            {
                return this.zbBisBetrag;
            }
            internal set
            {
                this.zbBisBetrag = value;
            }
        }


        /// <summary>
        /// Nachname
        /// </summary>
        public string Name
        {
            get
            {
                // Reads through to the attached Adresse on each call, so the result follows any
                // change made to that object.
                return adresse == null ? string.Empty : adresse.Name;
            }
        }

        /// <summary>
        /// Vorname
        /// </summary>
        public string Vorname
        {
            get
            {
                return adresse == null ? string.Empty : adresse.Vorname;
            }
        }

        /// <summary>
        /// Postleitzahl
        /// </summary>
        public string PLZ
        {
            get
            {
                return adresse == null ? string.Empty : adresse.Postleitzahl;
            }
        }

        /// <summary>
        /// Ort
        /// </summary>
        public string Ort
        {
            get
            {
                return adresse == null ? string.Empty : adresse.Ort;
            }
        }

        /// <summary>
        /// Straße und Nummer
        /// </summary>
        public string Strasse
        {
            get
            {
                // Maps to StrasseNr of the Adresse, which carries street and house number in one
                // value.
                return adresse == null ? string.Empty : adresse.StrasseNr;
            }
        }

        /// <summary>
        /// Titel als Anrede
        /// </summary>
        public string Titel
        {
            get
            {
                return adresse == null ? string.Empty : adresse.Titel;
            }
        }


        /// <summary>
        /// Adresse des Geschäftsführers
        /// </summary>
        public Adresse Adresse
        {
            get
            {
                return this.adresse;
            }
            // Internal so the address is attached only by the loading code, which sets it before
            // the other fields of the row.
            internal set
            {
                this.adresse = value;
            }
        }

    }
}
