using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using DrariRia;

namespace Vallalia.Data.Faktura.Models
{
    /// <summary>
    /// A group of articles over its stored data (DbData), in a tree of groups. Written from its callers (the article
    /// repository, 062's group editor, which creates a group with its data, no articles yet and its parent group).
    /// </summary>
    [Serializable]
    public class Artikelgruppe : IDataErrorInfo
    {
        public Artikelgruppe(FakturaArtikelgruppeBase artikelgruppeBase, ArtikelCollection artikelCollection, Artikelgruppe parent)
        {
            Childs = new Untergruppen(this);
            DbData = artikelgruppeBase ?? throw new ArgumentNullException(nameof(artikelgruppeBase));
            ArtikelCollection = artikelCollection ?? new ArtikelCollection();
            _parent = parent;
            if (parent != null)
                DbData.Parent = parent.DbData;
        }

        public FakturaArtikelgruppeBase DbData { get; private set; }

        public ArtikelCollection ArtikelCollection { get; }

        /// <summary>The parent group; setting it (null: a main group) also sets it in the stored data.</summary>
        public Artikelgruppe Parent
        {
            get => _parent;
            set
            {
                _parent?.Childs.Remove(this);
                _parent = value;
                DbData.Parent = value?.DbData;
            }
        }

        private Artikelgruppe _parent;

        /// <summary>
        /// The subgroups; a group added becomes a subgroup of this one (its Parent, in the stored data too), as 062's article
        /// list moves a group by adding it here and saving its data.
        /// </summary>
        public Untergruppen Childs { get; }

        [Serializable]
        public sealed class Untergruppen : Collection<Artikelgruppe>
        {
            private readonly Artikelgruppe _owner;

            internal Untergruppen(Artikelgruppe owner) => _owner = owner;

            /// <summary>Lists the group without making it a subgroup of this one (a copy's list).</summary>
            internal void AddListed(Artikelgruppe artikelgruppe) => Items.Add(artikelgruppe);

            protected override void InsertItem(int index, Artikelgruppe item)
            {
                base.InsertItem(index, item);
                if (item.Parent != _owner)
                    item.Parent = _owner;
            }
        }

        public long Id => DbData.Id;

        // setters written: 062's group editor binds them
        public string Nummer
        {
            get => DbData.Nummer;
            set => DbData.Nummer = value;
        }

        public string Bezeichnung
        {
            get => DbData.Bezeichnung;
            set => DbData.Bezeichnung = value;
        }

        // Written from 062's article dialog: whether the stored data was changed, and the switch to the
        // record a save returns.
        public bool Changed => DbData.Changed;

        // The group's input errors are those of its stored data (062's article dialog asks them before a save).
        string IDataErrorInfo.Error => ((IDataErrorInfo)DbData).Error;

        string IDataErrorInfo.this[string columnName] => ((IDataErrorInfo)DbData)[columnName];

        /// <summary>The group's number, as 062's article editor shows the article's group.</summary>
        public override string ToString() => Nummer;

        public void UpdateDbDataReference(FakturaArtikelgruppeBase dbData)
        {
            DbData = dbData ?? throw new ArgumentNullException(nameof(dbData));
        }

        /// <summary>Puts an article into this group (written from 062's article list).</summary>
        public void Add(ArtikelBase artikel)
        {
            ArtikelCollection.Add(artikel);
            artikel.Artikelgruppe = this;
            artikel.DbData.Artikelgruppe = DbData;
        }

        /// <summary>
        /// A copy to edit (062's group editor keeps the original as its backup): its own copy of the stored data,
        /// the same articles, parent and subgroups.
        /// </summary>
        public Artikelgruppe Copy()
        {
            var copy = new Artikelgruppe((FakturaArtikelgruppeBase)DbData.Clone(), ArtikelCollection, Parent);
            foreach (var child in Childs)
                copy.Childs.AddListed(child);
            return copy;
        }

        /// <summary>
        /// Sets the revenue account of the given type on all subgroups (at every depth) and returns the stored data
        /// of those that changed, for the caller to write.
        /// </summary>
        public IEnumerable<FakturaArtikelgruppeBase> SetErloeskonto(long sachkontoId, Erloeskontotyp typ)
        {
            var changed = new List<FakturaArtikelgruppeBase>();
            foreach (var child in Childs)
            {
                var data = child.DbData;
                long before;
                switch (typ)
                {
                    case Erloeskontotyp.Inland:
                        before = data.ErloeskontoInlandId;
                        data.ErloeskontoInlandId = sachkontoId;
                        break;
                    case Erloeskontotyp.Eu:
                        before = data.ErloeskontoEGId;
                        data.ErloeskontoEGId = sachkontoId;
                        break;
                    case Erloeskontotyp.Ausland:
                        before = data.ErloeskontoAuslandId;
                        data.ErloeskontoAuslandId = sachkontoId;
                        break;
                    default:
                        before = data.ErloeskontoDreizehnBId;
                        data.ErloeskontoDreizehnBId = sachkontoId;
                        break;
                }
                if (before != sachkontoId)
                    changed.Add(data);
                changed.AddRange(child.SetErloeskonto(sachkontoId, typ));
            }
            return changed;
        }
    }
}
