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
    public abstract class ArtikelBase : INotifyPropertyChanged, IDataErrorInfo
    {
        protected ArtikelBase(FakturaArtikelBase artikelBase)
        {
            DbData = artikelBase ?? throw new ArgumentNullException(nameof(artikelBase));
        }

        public FakturaArtikelBase DbData { get; private set; }

        public ArtikelArt Art
        {
            get => DbData.Art;
            set { DbData.Art = value; OnPropertyChanged(nameof(Art)); } // setter written: 062's article editor binds it
        }

        public long MandantId => DbData.MandantId;

        public virtual bool Changed => DbData.Changed;

        // Written from 062's callers (article list): the article's number and name, and the group
        // that holds it (set by Artikelgruppe.Add).
        public string Nummer
        {
            get => DbData.Nummer;
            set { DbData.Nummer = value; OnPropertyChanged(nameof(Nummer)); }
        }

        public string Bezeichnung
        {
            get => DbData.Bezeichnung;
            set { DbData.Bezeichnung = value; OnPropertyChanged(nameof(Bezeichnung)); }
        }

        public Artikelgruppe Artikelgruppe { get; internal set; }

        // The article's input errors are those of its stored data (062's article dialog asks them before a save).
        string IDataErrorInfo.Error => ((IDataErrorInfo)DbData).Error;

        string IDataErrorInfo.this[string columnName] => ((IDataErrorInfo)DbData)[columnName];

        /// <summary>A copy to edit (062's article editor keeps the original as its backup): its own copy of the stored
        /// data, the same group and price list. Written from that caller.</summary>
        public ArtikelBase Copy()
        {
            var copy = (ArtikelBase)MemberwiseClone();
            copy.DbData = (FakturaArtikelBase)DbData.Clone();
            copy.PropertyChanged = null;
            return copy;
        }

        /// <summary>Takes the article out of the group that holds it.</summary>
        public void RemoveFromArtikelgruppe()
        {
            Artikelgruppe?.ArtikelCollection.Remove(this);
            Artikelgruppe = null;
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
