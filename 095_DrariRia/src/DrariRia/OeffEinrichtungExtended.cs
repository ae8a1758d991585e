using System;
using System.ComponentModel;

namespace DrariRia
{
    /// <summary>
    /// Eine öffentliche Einrichtung (Bank, Finanzamt, Gemeinde, Behörde) mit den Angaben, die ihre Auswahlliste zeigt und
    /// durchsucht.
    /// </summary>
    public sealed class OeffEinrichtungExtended
    {
        private readonly OeffEinrichtung oeffEinrichtung;

        public OeffEinrichtungExtended(OeffEinrichtung oeffEinrichtung)
        {
            this.oeffEinrichtung = oeffEinrichtung ?? throw new ArgumentNullException(nameof(oeffEinrichtung));
        }

        /// <summary>Die Einrichtung selbst.</summary>
        [Browsable(false)]
        public OeffEinrichtung OeffEinrichtung
        {
            get { return oeffEinrichtung; }
        }

        public long OeffEinrichtungId
        {
            get { return oeffEinrichtung.Id; }
        }

        /// <summary>Die Art der Einrichtung (die Liste gruppiert danach).</summary>
        public OeffEinrichtungExtendedTypes OeffEinrichtungTyp
        {
            get
            {
                switch (oeffEinrichtung)
                {
                    case Bank _: return OeffEinrichtungExtendedTypes.Bank;
                    case Finanzamt _: return OeffEinrichtungExtendedTypes.Finanzamt;
                    case Gemeinde _: return OeffEinrichtungExtendedTypes.Gemeinde;
                    case Behoerde _: return OeffEinrichtungExtendedTypes.Behörde;
                    default: return OeffEinrichtungExtendedTypes.None;
                }
            }
        }

        /// <summary>Die Nummer der Einrichtung: die Bankleitzahl einer Bank, sonst ihre Nummer.</summary>
        public string Nummer
        {
            get
            {
                switch (oeffEinrichtung)
                {
                    case Bank bank: return bank.BLZ.ToString();
                    case Finanzamt finanzamt: return finanzamt.Nummer.ToString();
                    case Gemeinde gemeinde: return gemeinde.Nummer.ToString();
                    case Behoerde behoerde: return behoerde.Nummer.ToString();
                    default: return string.Empty;
                }
            }
        }

        public string Name
        {
            get { return oeffEinrichtung.Name ?? string.Empty; }
        }

        /// <summary>Straße und PLZ/Ort der Straßenanschrift (leer ohne Anschrift).</summary>
        public string AnschriftStrasse
        {
            get { return Join(oeffEinrichtung.StrAnschrift); }
        }

        /// <summary>Postfach und PLZ/Ort der Postfachanschrift (leer ohne Anschrift).</summary>
        public string AnschriftPostfach
        {
            get { return Join(oeffEinrichtung.Postfach); }
        }

        private static string Join(Anschrift anschrift)
        {
            if (anschrift == null)
                return string.Empty;
            return ((anschrift.StrassePostfach ?? string.Empty) + ", " + (anschrift.PLZOrt ?? string.Empty)).Trim(' ', ',');
        }

        public override string ToString()
        {
            return Nummer + " " + Name;
        }
    }
}
