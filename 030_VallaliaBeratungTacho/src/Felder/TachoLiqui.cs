using System.ComponentModel;

namespace Vallalia.Beratung.Tacho.Felder
{
    /// <summary>
    /// Enthaelt die Werte die fuer den Liquiditäts-Bereich des Tachos verwendet werden.
    /// </summary>
    public class TachoLiqui : INotifyPropertyChanged
    {
        #region Private Felder

        private decimal saldo;
        private decimal limit;
        /// <summary>
        /// Only reachable inside the assembly and not written by TachoIO, so it does not survive
        /// saving and reading.
        /// </summary>
        private decimal saldoManuell;
        private bool displayLiquiditaet;
        #endregion

        #region Internal Felder
        /// <summary>
        /// Keys in the stored file. "S", "L" and "D" also occur in other sections with other
        /// meanings, and the section header keeps them apart.
        /// </summary>
        internal const string Title = "Liqui";
        internal const string TitleSaldo = "S";
        internal const string TitleLimit = "L";
        internal const string TitleDisplay = "D";
        #endregion

        #region Construktors
        /// <summary>
        /// Initialisiert eine neue Instanz der TachoLiqui Klasse
        /// </summary>
        internal TachoLiqui()
        {
            // A new instance shows the liquidity area until DisplayLiquiditaet is cleared.
            displayLiquiditaet = true;
        }
        #endregion

        #region Eigenschaften

        /// <summary>
        /// Liquiditäts-Saldo. 
        /// </summary>
        public decimal Saldo
        {
            get { return saldo; }
            set
            {
                if (saldo != value)
                {
                    saldo = value;
                    this.OnPropertyChanged("Saldo");
                }
            }
        }

        /// <summary>
        /// Liquiditäts-Saldo Anzeige. 
        /// </summary>
        public decimal SaldoDisplay
        {
            // E.g. Saldo 10000 plus SaldoManuell 2500 gives 12500. No event is raised for
            // SaldoDisplay itself; listeners recompute it on changes of Saldo or SaldoManuell.
            get { return Saldo + SaldoManuell; }
        }
        /// <summary>
        /// Liquiditäts-Saldo aus Komponenten. 
        /// </summary>
        internal decimal SaldoManuell
        {
            get { return saldoManuell; }
            set
            {
                if (saldoManuell != value)
                {
                    saldoManuell = value;
                    this.OnPropertyChanged("SaldoManuell");
                }
            }
        }
        /// <summary>
        /// Liquiditätsgrenze. 
        /// </summary>
        public decimal Limit
        {
            get { return limit; }
            set { if (limit != value)
                {
                    limit = value;
                    this.OnPropertyChanged("Limit");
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
                // Adds the limit to the displayed balance, e.g. Limit 50000 and SaldoDisplay
                // -30000 give 20000. Depends on Limit, Saldo and SaldoManuell, none of which
                // raises a change notification for Differenz.
                return Limit + SaldoDisplay;
            }
        }


        /// <summary>
        /// Flag, ob die TachoLiqui-Felder angezeigt werden sollen.  
        /// </summary>
        public bool DisplayLiquiditaet
        {
            get { return displayLiquiditaet; }
            set
            {
                if (displayLiquiditaet != value)
                {
                    displayLiquiditaet = value;
                    this.OnPropertyChanged("DisplayLiquiditaet");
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
