/*
 * Holds a fixed pairing of an Addison booking-type label, a Vallalia label and an integer code.
 * The constructor sets all three, and the properties only read them back. Buchungsart reinterprets
 * the integer code as an AfaWgBuchungsart value.
 */
using System;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Addison-Buchungsarten, die sich nicht auf direkte oder auf indirekte AfA beziehen
    /// </summary>
    [Serializable]
    public class AddisonBuchungsart
    {
        private string addisonBezeichung;
        private string vallaliaBezeichnung;
        private int vallaliaEnumValue;

        public AddisonBuchungsart(string addBez, string vallaliaBez, int vallaliaEnumVal)
        {
            this.addisonBezeichung = addBez;
            this.vallaliaBezeichnung = vallaliaBez;
            this.vallaliaEnumValue = vallaliaEnumVal;
        }

        /// <summary>
        /// Bezeichnung aus Addison
        /// </summary>
        public string AddisonBezeichung
        {
            get
            {
                return this.addisonBezeichung;
            }
        }

        /// <summary>
        /// VALLALIA-Fachbezeichung für Buchungsart
        /// </summary>
        public string VallaliaBezeichnung
        {
            get
            {
                return this.vallaliaBezeichnung;
            }
        }

        /// <summary>
        /// Enum-Wert
        /// </summary>
        public int VallaliaEnumValue
        {
            get
            {
                return this.vallaliaEnumValue;
            }
        }

        /// <summary>
        /// Casts the stored integer without any check. A code with no matching AfaWgBuchungsart
        /// member still gives a value of that enum type, just without a name.
        /// </summary>
        public AfaWgBuchungsart Buchungsart
        {
            get
            {
                return (AfaWgBuchungsart)this.vallaliaEnumValue;
            }
        }
    }
}
