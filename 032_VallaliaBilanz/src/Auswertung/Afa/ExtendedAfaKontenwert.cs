/*
 * Extends a depreciation account value with its transfer amount split into a positive part and a
 * negative part, both stored as non-negative figures. The copying constructor takes the listed
 * values from an existing AfaKontenwert and derives the two parts from its signed Umbuchung.
 */
using Vallalia.Interop.Fibu;

namespace Vallalia.Bilanz.Auswertung.Afa
{
    public class ExtendedAfaKontenwert:AfaKontenwert
    {
        private decimal positiveUmbuchungen, negativeUmbuchungen;

        public ExtendedAfaKontenwert()
        {

        }

        public ExtendedAfaKontenwert(AfaKontenwert afaWert)
        {
            this.AbgangAHK = afaWert.AbgangAHK;
            this.AbgangRBW = afaWert.AbgangRBW;
            this.AfaKum = afaWert.AfaKum;
            this.AfaLfd = afaWert.AfaLfd;
            this.AhkAlt = afaWert.AhkAlt;
            this.AhkNeu = afaWert.AhkNeu;
            this.Anschaffung = afaWert.Anschaffung;
            this.Kontonr = afaWert.Kontonr;
            this.Monate = afaWert.Monate;
            this.NegativeUmbuchungen = afaWert.Umbuchung < 0 ? afaWert.Umbuchung * -1 : 0;
            this.PositiveUmbuchungen = afaWert.Umbuchung > 0 ? afaWert.Umbuchung : 0;
            this.RbwAlt = afaWert.RbwAlt;
            this.RbwNeu = afaWert.RbwNeu;
            this.SAfaKum = afaWert.SAfaKum;
            this.SAfaLfd = afaWert.SAfaLfd;
            this.Satz = afaWert.Satz;
            this.Umbuchung = afaWert.Umbuchung;
            this.Zugang = afaWert.Zugang;
            this.Zuschreibung = afaWert.Zuschreibung;
        }

        public decimal PositiveUmbuchungen
        {
            get { return positiveUmbuchungen; }
            set { positiveUmbuchungen = value; }
        }

        public decimal NegativeUmbuchungen
        {
            get { return negativeUmbuchungen; }
            set { negativeUmbuchungen = value; }
        }
    }
}
