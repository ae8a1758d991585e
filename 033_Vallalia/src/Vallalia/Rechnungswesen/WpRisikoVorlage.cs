/*
 * Template whose risk level is stored in the base class's Typ, with a display date that uses the
 * change date and falls back to the creation date. The date overrides raise a Datum notification
 * so listeners refresh the derived value.
 */
using System;

namespace Vallalia.Rechnungswesen
{
    public class WpRisikoVorlage : ReweVorlagen
    {
        public GliederungRisikoStatusTyp Risiko
        {
            get
            {
                if (Typ == ReweVorlagenTypen.WpRisikoGering) return GliederungRisikoStatusTyp.Gering;
                if (Typ == ReweVorlagenTypen.WpRisikoMittel) return GliederungRisikoStatusTyp.Mittel;
                if (Typ == ReweVorlagenTypen.WpRisikoHoch) return GliederungRisikoStatusTyp.Hoch;
                // Any Typ other than the three risk types, including WpRisikoKein, reads as None.
                return GliederungRisikoStatusTyp.None;
            }
            set
            {
                // None or any other value not listed stores WpRisikoKein, which reads back as
                // None.
                if (value == GliederungRisikoStatusTyp.Gering) Typ = ReweVorlagenTypen.WpRisikoGering;
                else if (value == GliederungRisikoStatusTyp.Mittel) Typ = ReweVorlagenTypen.WpRisikoMittel;
                else if (value == GliederungRisikoStatusTyp.Hoch) Typ = ReweVorlagenTypen.WpRisikoHoch;
                else Typ = ReweVorlagenTypen.WpRisikoKein;
            }
        }

        public override DateTime ErstelltAm
        {
            get
            {
                return base.ErstelltAm;
            }

            set
            {
                if (base.ErstelltAm != value)
                {
                    base.ErstelltAm = value;
                    // Datum is computed from this value, so its listeners are told as well.
                    OnPropertyChanged("Datum");
                }
            }
        }
        public override DateTime GeaendertAm
        {
            get
            {
                return base.GeaendertAm;
            }

            set
            {
                if (base.GeaendertAm != value)
                {
                    base.GeaendertAm = value;
                    OnPropertyChanged("Datum");
                }
            }
        }
        public DateTime Datum
        {
            get
            {
                // DateTime.MinValue means there is no change date. For example, with GeaendertAm
                // unset and ErstelltAm set, Datum returns ErstelltAm.
                return GeaendertAm != DateTime.MinValue ? GeaendertAm : ErstelltAm;
            }
        }

    }
}
