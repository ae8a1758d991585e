/*
 * Represents a cost-centre account as a serializable search result that raises change
 * notifications. Number and Name alias DisplayNummer and BezeichnungFibu, so their setters also
 * announce the alias names. Three optional decimal values are stored as plain decimals. A single
 * byte bit mask records which of those values is defined, and the Wert properties read and write
 * through helpers that keep the mask and the stored value in step.
 */
using Vallalia.Data;
using System;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Kostenstellen
{
    /// <summary>
    /// Klasse, die ein SolmerexBwaKonto mit einer Auswahl an Attributen repräsentiert.
    /// </summary>
    [Serializable]
    public class SolmerexBwaKontoSimple : ISearchResult, INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members

        /// <summary>
        /// The event's backing field is excluded from serialization, so subscribers are not written
        /// out with the object.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if(PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion //INotifyPropertyChanged Members

        #region Fields

        long       id;
        string     displayNummer;
        string     bezeichnungFibu;
        /// <summary>
        /// Bit mask of which Wert fields currently hold a defined value. It starts at None, so all
        /// three Wert properties read null until they are set.
        /// </summary>
        SolmerexBwaKtoBooleanProperties booleanProperty;
        [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
        decimal    wert1;
        [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
        decimal    wert2;
        [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
        decimal    wert3;

        #endregion

        #region Properties

        public long Id
        {
            get
            {
                return id;
            }
            set
            {
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged("Id");
                }
            }
        }

        public string DisplayNummer
        {
            get
            {
                return displayNummer;
            }
            set
            {
                if (displayNummer != value)
                {
                    displayNummer = value;
                    OnPropertyChanged("DisplayNummer");
                    // Number returns DisplayNummer, so listeners bound to the ISearchResult member
                    // are told as well.
                    OnPropertyChanged("Number");
                }
            }
        }

        public string BezeichnungFibu
        {
            get
            {
                return bezeichnungFibu;
            }
            set
            {
                if (bezeichnungFibu != value)
                {
                    bezeichnungFibu = value;
                    OnPropertyChanged("BezeichnungFibu");
                    // Name mirrors BezeichnungFibu and is announced together with it.
                    OnPropertyChanged("Name");
                }
            }
        }

        public decimal? Wert1
        {
            get { return GetFieldValue(SolmerexBwaKtoBooleanProperties.IsDefinedWert1, wert1); }
            set
            {
                // The comparison uses the nullable getter, not the raw field. Setting null on an
                // undefined value raises nothing. Setting 0 on an undefined value differs from
                // null, so it marks the value defined and raises the event.
                if (Wert1 != value)
                {
                    SetFieldValue(SolmerexBwaKtoBooleanProperties.IsDefinedWert1, ref wert1, value);
                    OnPropertyChanged("Wert1");
                }
            }
        }

        public decimal? Wert2
        {
            get { return GetFieldValue(SolmerexBwaKtoBooleanProperties.IsDefinedWert2, wert2); }
            set
            {
                if (Wert2 != value)
                {
                    SetFieldValue(SolmerexBwaKtoBooleanProperties.IsDefinedWert2, ref wert2, value);
                    OnPropertyChanged("Wert2");
                }
            }
        }

        public decimal? Wert3
        {
            get { return GetFieldValue(SolmerexBwaKtoBooleanProperties.IsDefinedWert3, wert3); }
            set
            {
                if (Wert3 != value)
                {
                    SetFieldValue(SolmerexBwaKtoBooleanProperties.IsDefinedWert3, ref wert3, value);
                    OnPropertyChanged("Wert3");
                }
            }
        }

        #region ISearchResult Members

        public string Number { get { return DisplayNummer; } }
        public string Name { get { return BezeichnungFibu; } }

        #endregion

        #endregion

        #region Private Methods
        private T? GetFieldValue<T>(SolmerexBwaKtoBooleanProperties fieldFlag, T fieldValue)
            where T : struct
        {
            // A cleared flag yields null whatever the stored field holds. For example, with the
            // mask at 2, only Wert2 returns its value.
            if ((booleanProperty & fieldFlag) != 0)
                return fieldValue;
            else
                return null;
        }

        private void SetFieldValue<T>(SolmerexBwaKtoBooleanProperties fieldFlag, ref T fieldValue, T? value)
            where T : struct
        {
            // Example for Wert2: setting 5 ORs in 2. Setting null ANDs with the complement of 2,
            // which clears only that bit and leaves the other flags alone.
            if (value.HasValue)
                booleanProperty |= fieldFlag;
            else
                booleanProperty &= ~fieldFlag;
            // A null value stores default(T), which is 0 for decimal. That stored 0 stays hidden
            // because the flag is cleared.
            fieldValue = value.GetValueOrDefault();
        }
        #endregion //Private Methods

        #region Enumerations

        [Flags]
        [Serializable]
        private enum SolmerexBwaKtoBooleanProperties : byte
        {
            None = 0,
            /// <summary>
            /// Each flag takes its own bit (1, 2, 4), so all three fit in the byte and can be set
            /// or cleared independently.
            /// </summary>
            IsDefinedWert1 = 1 << 0,
            IsDefinedWert2 = 1 << 1,
            IsDefinedWert3 = 1 << 2,
        }

        #endregion //Enumerations
    }
}
