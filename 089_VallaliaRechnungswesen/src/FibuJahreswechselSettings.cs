/*
 * Holds the settings for a year change: the current and next Wirtschaftsjahr, three account
 * numbers and a list of account numbers. Each setter raises PropertyChanged when it stores a
 * different value. Instances are marked for binary serialization, but the event field is excluded,
 * so a deserialized copy starts with no subscribers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
    [Serializable]
    public class FibuJahreswechselSettings : INotifyPropertyChanged
    {
        private Wirtschaftsjahr currentWirtschaftsjahr;
        private Wirtschaftsjahr nextWirtschaftsjahr;
        /// <summary>
        /// Zero is the value until a setter assigns another, so assigning 0 to a new instance
        /// changes nothing and raises no event.
        /// </summary>
        private long ebKontoSachkonten = 0;
        private long ebKontoDebitoren = 0;
        private long ebKontoKreditoren = 0;
        /// <summary>
        /// Created once in the constructor and, being readonly, never replaced, so every caller of
        /// SachkontenJahreswechsel gets this same list and fills it in place; adding or removing
        /// entries raises no PropertyChanged.
        /// </summary>
        private readonly List<long> kontenJahreswechsel;

        public FibuJahreswechselSettings ()
        {
            kontenJahreswechsel = new List<long>();
        }

        public Wirtschaftsjahr CurrentWirtschaftsjahr
        {
            get { return currentWirtschaftsjahr; }
            set
            {
                // Assigning the value already held skips both the store and the event, so bound
                // views are not refreshed for nothing.
                if (value != currentWirtschaftsjahr)
                {
                    currentWirtschaftsjahr = value;
                    OnPropertyChanged("CurrentWirtschaftsjahr");
                }
            }
        }

        public Wirtschaftsjahr NextWirtschaftsjahr
        {
            get { return nextWirtschaftsjahr; }
            set
            {
                if (value != nextWirtschaftsjahr)
                {
                    nextWirtschaftsjahr = value;
                    OnPropertyChanged("NextWirtschaftsjahr");
                }
            }
        }

        public long EbKontoSachkonten
        {
            get { return ebKontoSachkonten; }
            set
            {
                if (ebKontoSachkonten != value)
                {
                    ebKontoSachkonten = value;
                    OnPropertyChanged("EbKontoSachkonten");
                }
            }
        }

        public long EbKontoDebitoren
        {
            get { return ebKontoDebitoren; }
            set
            {
                if (ebKontoDebitoren != value)
                {
                    ebKontoDebitoren = value;
                    OnPropertyChanged("EbKontoDebitoren");
                }
            }
        }

        public long EbKontoKreditoren
        {
            get { return ebKontoKreditoren; }
            set
            {
                if (ebKontoKreditoren != value)
                {
                    ebKontoKreditoren = value;
                    OnPropertyChanged("EbKontoKreditoren");
                }
            }
        }

        public List<long> SachkontenJahreswechsel
        {
            get { return kontenJahreswechsel; }
        }

        /// <summary>
        /// NonSerialized on the backing field keeps subscribers, such as UI objects, out of the
        /// serialized data.
        /// </summary>
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a subscriber that removes itself on
            // another thread between the null check and the call cannot leave a null to invoke.
            PropertyChangedEventHandler eh = PropertyChanged;
            if (eh != null) eh(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
