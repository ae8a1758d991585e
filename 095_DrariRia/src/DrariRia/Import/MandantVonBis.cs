using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DrariRia.Import
{
    /// <summary>
    /// Represents a Mdnr together with search options
    /// </summary>
    [Serializable]
    public class MandantVonBis : INotifyPropertyChanged
    {
        /// <summary>
        /// Only MandantNr raises PropertyChanged, and only when the value actually changes; the
        /// other properties notify nothing.
        /// </summary>
        int mandantNr;

        /// <summary>
        /// Mdnr
        /// </summary>
        public int MandantNr
        {
            get { return mandantNr; }
            set
            {
                if (mandantNr != value)
                {
                    mandantNr = value;
                    OnPropertyChanged("MandantNr");
                }
            }
        }        

        /// <summary>
        /// Determines whether F5 was pressed
        /// </summary>
        public bool F5Pressed { get; set; }

        /// <summary>
        /// Adresscode
        /// </summary>
        public string Adresscode { get; set; }

        /// <summary>
        /// Search all addresses
        /// </summary>
        public bool SearchAllAdress { get; set; }

        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The event field is excluded from serialization, so subscribers are not serialized along;
        /// a deserialized instance starts with no handlers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
