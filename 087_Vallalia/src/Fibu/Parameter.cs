/*
 * Holds the settings for a dunning run: flags and a letter name for balance confirmations, plus
 * one stage-settings object for each value of the Mahnstufen enum, all created once in the
 * constructor. Every setter stores the value and raises PropertyChanged only when the value
 * actually differs. A change inside any stage object is forwarded as a PropertyChanged with an
 * empty name. By INotifyPropertyChanged convention, that empty name tells listeners that all
 * properties of the parameter object may have changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Fibu
{
    public class MahnParameter : INotifyPropertyChanged
    {
        private string briefSaldenbestaetigung;
        private bool saldenbestaetigung;
        private bool mahnbriefHoechsterStufe;
        private bool rechnungsempfaenger;
        private bool sbKreditoren;
        /// <summary>
        /// Filled only in the constructor. The readonly field and the get-only indexer mean stages
        /// are modified in place but never replaced or removed.
        /// </summary>
        private readonly Dictionary<Mahnstufen, MahnstufeEinstellung> mahnstufen;

        public MahnParameter()
        {
            mahnstufen = new Dictionary<Mahnstufen, MahnstufeEinstellung>();

            // Enum.GetValues lists aliased enum members with the same underlying value twice, and
            // Dictionary.Add throws ArgumentException on a duplicate key. The enum's values must
            // therefore be distinct.
            foreach (Mahnstufen stufe in Enum.GetValues(typeof(Mahnstufen)))
            {
                MahnstufeEinstellung mse = new MahnstufeEinstellung(stufe);
                // This subscription is what lets edits to a single stage reach listeners of the
                // parameter object.
                mse.PropertyChanged += new PropertyChangedEventHandler(mse_PropertyChanged);
                this.mahnstufen.Add(stufe, mse);
            }
        }

        /// <summary>
        /// A Mahnstufen value that is not defined in the enum, such as a cast integer, has no entry
        /// and throws KeyNotFoundException.
        /// </summary>
        public MahnstufeEinstellung this[Mahnstufen stufe]
        {
            get { return mahnstufen[stufe]; }
        }

        public string BriefSaldenbestaetigung
        {
            get { return briefSaldenbestaetigung; }
            set
            {
                // String inequality compares contents, so assigning an equal string raises
                // nothing. Null and an empty string count as different.
                if (briefSaldenbestaetigung != value)
                {
                    briefSaldenbestaetigung = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("BriefSaldenbestaetigung"));
                }
            }
        }

        public bool Saldenbestaetigung
        {
            get { return saldenbestaetigung; }
            set
            {
                if (saldenbestaetigung != value)
                {
                    saldenbestaetigung = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Saldenbestaetigung"));
                }
            }
        }

        public bool SBKreditoren
        {
            get { return sbKreditoren; }
            set
            {
                if (sbKreditoren != value)
                {
                    sbKreditoren = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("SBKreditoren"));
                }
            }
        }

        public bool MahnbriefHoechsterStufe
        {
            get { return mahnbriefHoechsterStufe; }
            set
            {
                if (mahnbriefHoechsterStufe != value)
                {
                    mahnbriefHoechsterStufe = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("MahnbriefHoechsterStufe"));
                }
            }
        }

        public bool Rechnungsempfaenger
        {
            get { return rechnungsempfaenger; }
            set
            {
                if (rechnungsempfaenger != value)
                {
                    rechnungsempfaenger = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Rechnungsempfaenger"));
                }
            }
        }

        void mse_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The sender and property name from the stage are dropped. Listeners cannot tell which
            // stage or setting changed and must re-read everything.
            OnPropertyChanged(new PropertyChangedEventArgs(""));
        }

        #region INotifyPropertyChanged Member

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, e);
        }

        #endregion
    }

    /// <summary>
    /// Per-stage dunning settings: whether the stage is selected, which letter it uses, and whether
    /// a fee and interest apply, with their amounts. Because the constructor is internal, instances
    /// come only from MahnParameter's constructor outside this assembly.
    /// </summary>
    public class MahnstufeEinstellung : INotifyPropertyChanged
    {
        private readonly Mahnstufen stufe;
        private bool ausgewaehlt;
        private string brief;
        private bool mitGebuehr;
        private decimal gebuehr;
        private bool mitZinsen;
        private decimal zinsen;

        internal MahnstufeEinstellung(Mahnstufen stufe)
        {
            // The stage is fixed at construction and matches this object's key in MahnParameter's
            // dictionary.
            this.stufe = stufe;
        }

        public Mahnstufen Stufe
        {
            get { return stufe; }
        }

        public bool Ausgewaehlt
        {
            get { return ausgewaehlt; }
            set
            {
                if (ausgewaehlt != value)
                {
                    ausgewaehlt = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Ausgewaehlt"));
                }
            }
        }

        public string Brief
        {
            get { return brief; }
            set
            {
                // The same content comparison as in MahnParameter applies: an equal string raises
                // no event.
                if (brief != value)
                {
                    brief = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Brief"));
                }
            }
        }

        public bool MitGebuehr
        {
            get { return mitGebuehr; }
            set
            {
                if (mitGebuehr != value)
                {
                    mitGebuehr = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("MitGebuehr"));
                }
            }
        }

        public decimal Gebuehr
        {
            get { return gebuehr; }
            set
            {
                // Decimal inequality compares numeric values. Assigning 5.00 when 5.0 is stored
                // raises no event and keeps the old scale.
                if (gebuehr != value)
                {
                    gebuehr = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Gebuehr"));
                }
            }
        }

        public decimal Zinsen
        {
            get { return zinsen; }
            set
            {
                // The same numeric comparison as for the fee applies, so a differently scaled but
                // equal rate leaves the field unchanged.
                if (zinsen != value)
                {
                    zinsen = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Zinsen"));
                }
            }
        }

        public bool MitZinsen
        {
            get { return mitZinsen; }
            set
            {
                if (mitZinsen != value)
                {
                    mitZinsen = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("MitZinsen"));
                }
            }
        }

        #region INotifyPropertyChanged Member

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// MahnParameter is among this event's subscribers. Every change raised here is therefore
        /// also raised on the parameter object as an all-properties change.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, e);
        }

        #endregion
    }
}
