/*
 * Holds a range of two unsigned bounds, Von and Bis, that raises PropertyChanged when either bound
 * changes and refuses a bound that would cross the other. A bound of zero counts as unset, so the
 * cross check applies only while the other bound is nonzero. The internal constructor writes both
 * fields directly, with no check and no notification.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Vallalia.Stamm.Clearing
{
    [Serializable]
    internal class Debitorenzuordnung : INotifyPropertyChanged
    {
        private uint von;
        private uint bis;

        public Debitorenzuordnung()
        {

        }

        internal Debitorenzuordnung(uint von, uint bis)
        {
            this.von = von;
            this.bis = bis;
        }

        /// <summary>
        /// The event's backing field is not serialized, so subscribers are not written out with the
        /// object and come back unsubscribed after deserializing.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly")]
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, e);
            }
        }

        #region Properties
        public uint Von
        {
            get
            {
                return this.von;
            }
            set
            {
                // Assigning the current value returns at once, with no check and no event.
                if (this.von != value)
                {
                    // With Bis = 10, setting Von to 11 throws and setting it to 10 is accepted.
                    // With Bis = 0, any Von is accepted.
                    if (this.Bis > 0 && value > this.Bis)
                    {
                        throw new ArgumentException("von kann nicht größer sein als bis");
                    }
                    this.von = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Von"));
                }
            }
        }

        public uint Bis
        {
            get
            {
                return this.bis;
            }
            set
            {
                if (this.bis != value)
                {
                    // With Von = 5, setting Bis to 4 throws. With Von = 0, any Bis is accepted,
                    // including 0.
                    if (this.Von > 0 && value < this.Von)
                    {
                        throw new ArgumentException("bis kann nicht kleiner sein als von");
                    }
                    this.bis = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Bis"));
                }
            }
        }
        #endregion
    }
}
