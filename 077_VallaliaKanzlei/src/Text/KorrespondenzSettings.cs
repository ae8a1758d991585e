using System;
using System.ComponentModel;
using DrariRia;

namespace Vallalia.Kanzlei.Text
{
    /// <summary>
    /// Einstellungen der Korrespondenz.
    /// </summary>
    [Serializable]
    public class KorrespondenzSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Stichtag Bilanz.
        /// </summary>
        private DateTime stichtagBilanz;

        /// <summary>
        /// Stichtag Fibu
        /// </summary>
        private DateTime stichtagFibu;

        /// <summary>
        /// Die Id des Fachbereiches, der bearbeitet wird
        /// </summary>
        private long fachbereichId;

        /// <summary>
        /// Der Fachbereich der bearbeitet wird.
        /// </summary>
        private Fachbereich fachbereich;

        /// <summary>
        /// Empfängeradresse in diesem Fachbereich
        /// </summary>
        private Vallalia.Stamm.BereichAdresse empfaengerAdresse;

        /// <summary>
        /// Erzeugt eine neue Instanz von KorrespondenzSettings.
        /// </summary>
        public KorrespondenzSettings()
        {
            // Both reference dates start at today's date rather than DateTime.MinValue.
            stichtagBilanz = DateTime.Today;
            stichtagFibu = DateTime.Today;
        }

        /// <summary>
        /// Stichtag der Bilanz.
        /// </summary>
        public virtual DateTime StichtagBilanz
        {
            get { return stichtagBilanz; }
            set
            {
                // PropertyChanged is raised only when the date actually changes; assigning the
                // current value is silent.
                if (stichtagBilanz != value)
                {
                    stichtagBilanz = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("StichtagBilanz"));
                }
            }
        }

        /// <summary>
        /// Stichtag Fibu.
        /// </summary>
        public virtual DateTime StichtagFibu
        {
            get { return stichtagFibu; }
            set
            {
                if (stichtagFibu != value)
                {
                    stichtagFibu = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("StichtagFibu"));
                }
            }
        }

        /// <summary>
        /// Die Id des Fachbereiches, der bearbeitet wird.
        /// </summary>
        public virtual long FachbereichId
        {
            get { return fachbereichId; }
            set
            {
                // Only a changed id can drop Fachbereich or raise PropertyChanged.
                if (fachbereichId != value)
                {
                    // A positive id keeps the loaded Fachbereich only when its Id matches; zero or
                    // a negative id always drops it.
                    if (value > 0)
                    {
                        if ((Fachbereich != null) && (Fachbereich.Id != value))
                            fachbereich = null;
                    }
                    else
                        fachbereich = null;

                    fachbereichId = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("FachbereichId"));
                }
            }
        }

        /// <summary>
        /// Der Fachbereich der bearbeitet wird.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Fachbereich Fachbereich
        {
            get { return fachbereich; }
            set
            {
                fachbereich = value;
                // Assigning an object also takes over its Id as FachbereichId.
                if (value == null)
                    FachbereichId = 0;
                else
                    FachbereichId = value.Id;
            }
        }

        /// <summary>
        /// Empfängeradresse in diesem Fachbereich
        /// </summary>
        public Vallalia.Stamm.BereichAdresse EmpfaengerAdresse
        {
            get { return empfaengerAdresse; }
        }

        /// <summary>
        /// Empfängeradresse setzen.
        /// </summary>
        /// <param name="empfaengerAdresse"></param>
        public void SetEmpfaenger(Vallalia.Stamm.BereichAdresse empfaengerAdresse)
        {
            // EmpfaengerAdresse starts null; once set it can be replaced but not cleared, and
            // replacing it raises no PropertyChanged.
            if (empfaengerAdresse == null)
                throw new ArgumentNullException("empfaengerAdresse");

            this.empfaengerAdresse = empfaengerAdresse;
        }

        /// <summary>
        /// NonSerialized keeps subscribed handlers out of the serialized settings, so their objects
        /// need not be serializable; a deserialized instance starts with no subscribers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }
    } // class KorrespondenzSettings
} // namespace Vallalia.Kanzlei.Text
