using System;
using System.Collections.Generic;
using DrariRia;

namespace Vallalia.Data.Faktura.Models
{
    /// <summary>
    /// A group of articles over its stored data (DbData), in a tree of groups. Written from its callers (the article
    /// repository, 062's group editor, which creates a group with its data, no articles yet and its parent group).
    /// </summary>
    [Serializable]
    public class Artikelgruppe
    {
        public Artikelgruppe(FakturaArtikelgruppeBase artikelgruppeBase, ArtikelCollection artikelCollection, Artikelgruppe parent)
        {
            DbData = artikelgruppeBase ?? throw new ArgumentNullException(nameof(artikelgruppeBase));
            ArtikelCollection = artikelCollection ?? new ArtikelCollection();
            Parent = parent;
            if (parent != null)
                DbData.Parent = parent.DbData;
        }

        public FakturaArtikelgruppeBase DbData { get; }

        public ArtikelCollection ArtikelCollection { get; }

        public Artikelgruppe Parent { get; }

        public List<Artikelgruppe> Childs { get; } = new List<Artikelgruppe>();

        public long Id => DbData.Id;

        public string Nummer => DbData.Nummer;

        public string Bezeichnung => DbData.Bezeichnung;
    }
}
