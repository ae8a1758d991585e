/*
 * Defines a selection kind for addresses as a number plus a name, and raises PropertyChanged
 * whenever either value changes. Fourteen predefined static instances cover the numbers 1 to 14.
 * Adressen resolves stored SelArt numbers by matching them against the Nummer of such objects in
 * an AdressenSelektionen list.
 */
namespace Vallalia.Stamm {
    using System;
    using System.ComponentModel;
    using System.Data.Common;

    using Vallalia.DBPersistence;
    using Vallalia.Data;
    using Vallalia.Stamm.Models;

    /// <summary>
    /// Stellt eine Selektionsart bereit, die häufig verwendet wird.
    /// </summary>
    [Serializable]
    public class AdressenSelektion : INotifyPropertyChanged {
        /// <summary>
        /// Set by the constructor without any notification; only the property setters raise
        /// PropertyChanged.
        /// </summary>
        private uint nummer;
        private string bezeichnung;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="AdressenSelektion"/> Klasse.
        /// </summary>
        public AdressenSelektion() {
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="AdressenSelektion"/> Klasse mit der angegebenen Nummer
        /// und einer Bezeichnung.
        /// </summary>
        [CLSCompliant(false)]
        public AdressenSelektion(uint nummer, string bezeichnung) {
            this.nummer = nummer;
            this.bezeichnung = bezeichnung;
        }

        /// <summary>
        /// Each predefined instance is a single shared object whose values can still be changed
        /// through its setters, so a change shows up everywhere that instance is used.
        /// </summary>
        public static readonly AdressenSelektion Sonstige = new AdressenSelektion(1, "Sonstige");

        public static readonly AdressenSelektion Mandant = new AdressenSelektion(2, "Mandant");

        public static readonly AdressenSelektion Sachbearbeiter = new AdressenSelektion(3, "Sachbearbeiter");

        public static readonly AdressenSelektion Finanzamt = new AdressenSelektion(4, "Finanzamt");

        public static readonly AdressenSelektion Geldinstitut = new AdressenSelektion(5, "Geldinstitut");

        public static readonly AdressenSelektion Krankenkasse = new AdressenSelektion(6, "Krankenkasse");

        public static readonly AdressenSelektion Behoerde = new AdressenSelektion(7, "Behörde");

        public static readonly AdressenSelektion Gemeinde = new AdressenSelektion(8, "Gemeinde");

        public static readonly AdressenSelektion Personenkonto = new AdressenSelektion(9, "Personenkonto");

        public static readonly AdressenSelektion Rechtsanwalt = new AdressenSelektion(10, "Rechtsanwalt");

        public static readonly AdressenSelektion Versicherung = new AdressenSelektion(11, "Versicherung");

        public static readonly AdressenSelektion Gericht = new AdressenSelektion(12, "Gericht");

        public static readonly AdressenSelektion Sachverstaendiger = new AdressenSelektion(13, "Sachverständiger");

        public static readonly AdressenSelektion Gerichtsvollzieher = new AdressenSelektion(14, "Gerichtsvollzieher");

        /// <summary>
        /// Die Nummer in der Datenbank.
        /// </summary>
        [CLSCompliant(false)]
        public uint Nummer {
            get { return this.nummer; }
            set {
                // Assigning the current value returns early, so no event is raised.
                if (this.nummer == value) { return; }
                this.nummer = value;
                this.OnPropertyChanged(nameof(this.Nummer));
            }
        }

        /// <summary>
        /// Die Bezeichnung der Selektion.
        /// </summary>
        public string Bezeichnung {
            get { return this.bezeichnung; }
            set {
                // String == compares by value, so assigning an equal string raises nothing.
                if (this.bezeichnung == value) { return; }
                this.bezeichnung = value; 
                this.OnPropertyChanged(nameof(this.Bezeichnung));
            }
        }

        /// <summary>
        /// The event's backing field is excluded from serialization, so handlers are not carried
        /// along and a deserialized instance starts with none.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null-conditional call skips raising the event when no handler is attached.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName) {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
