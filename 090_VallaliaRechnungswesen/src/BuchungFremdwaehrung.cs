/*
 * Keeps Betrag, FremdwaehrungBetrag and FremdwaehrungKurs consistent for data binding. Setting
 * either amount stores it and, while AutoBerechnung is on, derives the other amount through
 * Calculate using the current rate. Setting the rate recomputes Betrag from a nonzero
 * FremdwaehrungBetrag, otherwise FremdwaehrungBetrag from Betrag. Each setter then announces all
 * three properties.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen
{
    [Serializable]
    public class BuchungFremdwaehrung : INotifyPropertyChanged
    {
        private decimal betrag;
        private decimal fremdwaehrungBetrag;
        private decimal fremdwaehrungKurs;
        private bool autoBerechnung;

        public BuchungFremdwaehrung()
        {
            autoBerechnung = true;
        }

        public BuchungFremdwaehrung(decimal fremdwaehrungBetrag, decimal fremdwaehrungKurs, decimal betrag)
            : this()
        {
            // Values are stored as given, without Calculate or change events, so they need not
            // agree with the rate.
            this.fremdwaehrungBetrag = fremdwaehrungBetrag;
            this.fremdwaehrungKurs = fremdwaehrungKurs;
            this.betrag = betrag;
        }


        public decimal FremdwaehrungBetrag
        {
            get { return fremdwaehrungBetrag; }
            set
            {
                if (fremdwaehrungBetrag != value)
                {
                    // Stores the new value and, with AutoBerechnung on, rederives Betrag, so all
                    // three names are announced.
                    Calculate(null, value);
                    OnPropertyChanged("FremdwaehrungBetrag");
                    OnPropertyChanged("FremdwaehrungKurs");
                    OnPropertyChanged("Betrag");
                }
            }
        }

        public decimal FremdwaehrungKurs
        {
            get { return fremdwaehrungKurs; }
            set
            {
                if (fremdwaehrungKurs != value)
                {
                    fremdwaehrungKurs = value;
                    // FremdwaehrungBetrag takes precedence over Betrag; if both are zero, only the
                    // rate changes.
                    if (fremdwaehrungBetrag != 0)
                    {
                        Calculate(null, fremdwaehrungBetrag);
                    }
                    else if (betrag != 0)
                    {
                        Calculate(betrag, null);
                    }

                    OnPropertyChanged("FremdwaehrungBetrag");
                    OnPropertyChanged("FremdwaehrungKurs");
                    OnPropertyChanged("Betrag");
                }
            }
        }

        public decimal Betrag
        {
            get { return betrag; }
            set
            {
                if (betrag != value)
                {
                    Calculate(value, null);
                    OnPropertyChanged("FremdwaehrungBetrag");
                    OnPropertyChanged("FremdwaehrungKurs");
                    OnPropertyChanged("Betrag");
                }
            }
        }

        public bool AutoBerechnung
        {
            get { return autoBerechnung; }
            set { autoBerechnung = value; }
        }

        /// <summary>
        /// Only the first argument that has a value is used. The other amount is derived and
        /// rounded to two places, halves away from zero.
        /// </summary>
        private void Calculate(decimal? betrag, decimal? fremdBetrag)
        {
            if (betrag.HasValue)
            {
                this.betrag = betrag.Value;
                
                if (AutoBerechnung)
                {
                    // Example: Betrag 100 at FremdwaehrungKurs 1.23456 gives 123.456, stored as
                    // 123.46.
                    fremdwaehrungBetrag = Math.Round(betrag.Value * fremdwaehrungKurs, 2, MidpointRounding.AwayFromZero);
                }
            }
            else if (fremdBetrag.HasValue)
            {
                fremdwaehrungBetrag = fremdBetrag.Value;
                
                if (AutoBerechnung)
                {
                    // A zero rate yields Betrag 0 instead of a DivideByZeroException. Example: 10
                    // at rate 3 gives 3.333…, stored as 3.33.
                    this.betrag =
                        Math.Round(fremdwaehrungKurs == 0 ? 0 : fremdBetrag.Value / fremdwaehrungKurs, 2, MidpointRounding.AwayFromZero);
                }
            }
        }


        /// <summary>
        /// Keeps subscribers out of the serialized state.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
