/*
 * Keeps decimal cash-report totals for binding and copying. Four of the amounts raise
 * PropertyChanged, and only when the value actually changes. Tageslosung and Tageseinnahme are set
 * without any notification. Clone builds an independent copy with no event subscribers.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    public class KassenberichtSummen : INotifyPropertyChanged, ICloneable
    {
        #region INotifyPropertyChanged implementation
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Triggers the PropertyChanged event for the specified property.
        /// </summary>
        /// <param name="e">Arguments associated with the trigger.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // With no subscribers the event field is null, so the check skips the call instead of
            // throwing a NullReferenceException.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// Triggers the PropertyChanged event for the specified property.
        /// </summary>
        /// <param name="propertyName"> name of the property that changed.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                // A fresh PropertyChangedEventArgs is built on each call, and only when someone is
                // listening.
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        public KassenberichtSummen()
        {
        }
        private decimal betriebsausgaben = 0;
        public decimal Betriebsausgaben
        {
            get
            {
                return betriebsausgaben;
            }
            set
            {
                // Assigning the current value again is a no-op, so bound views are not notified
                // for unchanged amounts.
                if (betriebsausgaben != value)
                {
                    betriebsausgaben = value;
                    OnPropertyChanged("Betriebsausgaben");
                }
            }
        }

        private decimal barentnahmen = 0;
        public decimal BarEntnahmen
        {
            get
            {
                return barentnahmen;
            }
            set
            {
                if (barentnahmen != value)
                {
                    barentnahmen = value;
                    OnPropertyChanged("BarEntnahmen");
                }
            }
        }

        private decimal bareinlagen = 0;
        public decimal BarEinlagen
        {
            get
            {
                return bareinlagen;
            }
            set
            {
                if (bareinlagen != value)
                {
                    bareinlagen = value;
                    OnPropertyChanged("BarEinlagen");
                }
            }
        }

        decimal tageslosung = 0;
        public decimal Tageslosung
        {
            get { return tageslosung; }
            // Unlike the neighbouring amounts, this setter stores the value without raising
            // PropertyChanged, so bound listeners do not see updates to it.
            set { tageslosung = value; }
        }
        decimal rechnungen = 0;
        public decimal Rechnungen
        {
            get { return rechnungen; }
            set
            {
                // Same guard as Betriebsausgaben: an event is raised only on an actual change.
                if (rechnungen != value)
                {
                    rechnungen = value;
                    OnPropertyChanged("Rechnungen");
                }
            }

        }
        decimal tageseinnahme = 0;
        public decimal Tageseinnahme
        {
            get { return tageseinnahme; }
            // Set silently, with no change notification.
            set { tageseinnahme = value; }
        }

        public System.Object Clone()
        {
            // Values go through the setters of a brand-new instance, which has no PropertyChanged
            // subscribers yet, so the copy raises no events and does not share handlers with the
            // original.
            return new KassenberichtSummen()
            {
                Betriebsausgaben = betriebsausgaben,
                BarEntnahmen = barentnahmen,
                BarEinlagen = bareinlagen,
                Tageslosung = tageslosung,
                Rechnungen = rechnungen,
                Tageseinnahme = Tageseinnahme
            };
        }
    }
}
