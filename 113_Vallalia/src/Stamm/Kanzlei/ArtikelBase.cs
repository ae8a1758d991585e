using System;
using System.ComponentModel;
using Vallalia.Kanzlei;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Gebührenartikel eines Bereichs (Basis von TextArtikel, SelbstStGebuehr usw.).
    /// Geschrieben nach den Aufrufern: Art, Nummer, Bezeichnung und die Angelegenheit,
    /// die abgeleitete Artikel liefern.
    /// </summary>
    [Serializable]
    public abstract class ArtikelBase : INotifyPropertyChanged
    {
        private readonly GebuehrenArten art;

        /// <summary>
        /// Initialisiert einen neuen Artikel der angegebenen Gebührenart.
        /// </summary>
        protected ArtikelBase(GebuehrenArten art)
        {
            this.art = art;
        }

        /// <summary>Gebührenart des Artikels.</summary>
        public GebuehrenArten Art
        {
            get { return art; }
        }

        /// <summary>Artikelnummer.</summary>
        public string Nummer { get; set; }

        /// <summary>Bezeichnung des Artikels.</summary>
        public string Bezeichnung { get; set; }

        /// <summary>
        /// Angelegenheit, die der Artikel erzeugt (null, wenn keine).
        /// </summary>
        protected abstract IAngelegenheit AngelegenheitCore { get; }

        /// <summary>
        /// Tritt ein, wenn sich eine Eigenschaft des Artikels ändert.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Löst <see cref="PropertyChanged"/> für die angegebene Eigenschaft aus.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
