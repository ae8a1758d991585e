using System.ComponentModel;

namespace Vallalia.Beratung.Tacho.Felder
{
    /// <summary>
    /// Enthaelt die Werte die fuer das Ausstaende-Feld des Tachos verwendet werden.
    /// </summary>
    public class TachoAussen : INotifyPropertyChanged
    {
        #region Internal Felder

        /// <summary>
        /// These keys are the names in the stored file, and changing one means existing files lose
        /// that field. They must stay const because ReadString uses them as case labels, and they
        /// must be unique within the section.
        /// </summary>
        internal const string Title = "Aussen";
        internal const string TitleForderuAktJahr = "FA";
        internal const string TitleForderuVorjahr = "FV";
        internal const string TitleVerbindlAktJahr = "VA";
        internal const string TitleVerbindlVorjahr = "VV";
        internal const string TitleDisplay = "D";

        #endregion

        #region Private Felder
        private decimal forderungenAktJahr;
        private decimal forderungenVorjahr;
        private decimal verbindlichkeitenAktJahr;
        private decimal verbindlichkeitenVorjahr;
        private bool displayAussenstaende;
        #endregion  

        #region Construktors
        /// <summary>
        /// Initialisiert eine neue Instanz der TachoAussen Klasse
        /// </summary>
        internal TachoAussen()
        {
            // A new instance shows the receivables area until DisplayAussenstaende is cleared.
            displayAussenstaende = true;
        }
        #endregion

        #region Eigenschaften

        /// <summary>
        /// Forderungen im aktuellen Jahr. 
        /// </summary>
        public decimal ForderungenAktJahr
        {
            get { return forderungenAktJahr; }
            set
            {
                // PropertyChanged fires only on an actual change, so assigning the same value
                // again raises no event.
                if (forderungenAktJahr != value)
                {
                    forderungenAktJahr = value;
                    this.OnPropertyChanged("ForderungenAktJahr");
                }
            }
        }

        /// <summary>
        /// Forderungen im Vorjahr. 
        /// </summary>
        public decimal ForderungenVorjahr
        {
            get { return forderungenVorjahr; }
            set { if (forderungenVorjahr != value)
                {
                    forderungenVorjahr = value;
                    this.OnPropertyChanged("ForderungenVorjahr");
                }
            }
        }

        /// <summary>
        /// Verbindlichkeiten im aktuellen Jahr. 
        /// </summary>
        public decimal VerbindlichkeitenAktJahr
        {
            get { return verbindlichkeitenAktJahr; }
            set
            {
                if (verbindlichkeitenAktJahr != value)
                {
                    verbindlichkeitenAktJahr = value;
                    this.OnPropertyChanged("VerbindlichkeitenAktJahr");
                }
            }
        }

        /// <summary>
        /// Verbindlichkeiten im Vorjahr. 
        /// </summary>
        public decimal VerbindlichkeitenVorjahr
        {
            get { return verbindlichkeitenVorjahr; }
            set { if (verbindlichkeitenVorjahr != value)
                {
                    verbindlichkeitenVorjahr = value;
                    this.OnPropertyChanged("VerbindlichkeitenVorjahr");
                }
            }
        }

        /// <summary>
        /// Differenz im Influxbereich.  
        /// </summary>
        public decimal Differenz
        {
            get
            {
                // Uses current-year values only, e.g. receivables 120000 minus payables 80000
                // gives 40000; the result is negative when payables are higher. Differenz raises
                // no PropertyChanged of its own, so listeners recompute it when ForderungenAktJahr
                // or VerbindlichkeitenAktJahr change.
                return ForderungenAktJahr - VerbindlichkeitenAktJahr;
            }
        }


        /// <summary>
        /// Flag, ob die TachoAussen-Felder angezeigt werden sollen.  
        /// </summary>
        public bool DisplayAussenstaende
        {
            get { return displayAussenstaende; }
            set
            {
                if (displayAussenstaende != value)
                {
                    displayAussenstaende = value;
                    this.OnPropertyChanged("DisplayAussenstaende");
                }
            }
        }
        #endregion

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Wird ausgelöst, wenn einer der Eigenschaftswerte geändert wird.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Löst das PropertyChanged-Ereignis aus.
        /// </summary>
        /// <param name="propertyName">Name of property that changed.</param>
        private void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Löst das PropertyChanged-Ereignis aus.
        /// </summary>
        /// <param name="e">Ereignisdaten.</param>
        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }
        #endregion
    }
}
