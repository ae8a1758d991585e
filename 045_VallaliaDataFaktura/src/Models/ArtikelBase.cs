using System;
using System.ComponentModel;
using DrariRia;

namespace Vallalia.Data.Faktura.Models
{
    /// <summary>
    /// Catalogue item of the invoicing: wraps the stored article data (DbData). Written from its
    /// callers (TextArtikel, PreisartikelBase, CopyManager, IArtikelRepository).
    /// </summary>
    [Serializable]
    public abstract class ArtikelBase : INotifyPropertyChanged
    {
        protected ArtikelBase(FakturaArtikelBase artikelBase)
        {
            DbData = artikelBase ?? throw new ArgumentNullException(nameof(artikelBase));
        }

        public FakturaArtikelBase DbData { get; }

        public ArtikelArt Art => DbData.Art;

        public long MandantId => DbData.MandantId;

        public virtual bool Changed => DbData.Changed;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
