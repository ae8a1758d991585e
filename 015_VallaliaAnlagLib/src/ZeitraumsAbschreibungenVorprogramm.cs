/*
 * Serializable, read-only value holding an AfaZeitraum together with the last transfer date and
 * the number of bookings in that period; Beginn, Ende and Nummer read through the stored period.
 */
using System;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public struct ZeitraumsAbschreibungenVorprogramm
    {
        private readonly AfaZeitraum zeitraum;
        private readonly DateTime letztesUebergabeDatum;
        private readonly int anzahlBuchungen;

        /// <summary>
        /// All three values are set only here; the fields are readonly and no setters exist.
        /// </summary>
        public ZeitraumsAbschreibungenVorprogramm(AfaZeitraum zr, DateTime letztesUebergabedatumImZeitraum, int anzahlBuchungenImZeitraum)
        {
            this.zeitraum = zr;
            this.letztesUebergabeDatum = letztesUebergabedatumImZeitraum;
            this.anzahlBuchungen = anzahlBuchungenImZeitraum;
        }

        public AfaZeitraum Zeitraum { get { return this.zeitraum; } }
        public DateTime Beginn { get { return zeitraum.Beginn; } }
        public DateTime Ende { get { return zeitraum.Ende; } }
        public uint Nummer { get { return zeitraum.Nummer; } }
        public DateTime LetztesUebergabedatum { get { return letztesUebergabeDatum; } }
        public int AnzahlBuchungen { get { return anzahlBuchungen; } }


    }
}
