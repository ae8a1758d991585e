/*
 * Keeps one Mandant's reference data (Kostenstellen, Kostentraeger, Sachkonten, Lieferanten,
 * Kunden and the current Fibu fiscal year) in memory, and groups such containers in a collection
 * indexed by Mandant Id. MandantContainer loads each part lazily through ICommonDataModel and
 * records what is loaded as flags in LoadedData. A Load method returns at once when its flag is
 * set unless reload is true, while SetDetails injects everything in one call. The fiscal year is
 * fetched on first use, and the Lieferanten and Kunden loads read its end date, so they can
 * trigger that fetch.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Vallalia.Rechnungswesen;
using DrariRia;

namespace Vallalia.Workflow
{
    public sealed class MandantContainer
    {
        /// <summary>
        /// Keyed by id, which is how GetKostenstelleById looks entries up; only SetDetails fills
        /// this field and kostentraeger.
        /// </summary>
        private Dictionary<long, Kostenstelle> kostenstellen;
        private Dictionary<long, Kostenstelle> kostentraeger;
        private Dictionary<long, KontoModel> sachkonten;
        private Dictionary<long, KontoModel> lieferanten;
        private Dictionary<long, KontoModel> kunden;
        /// <summary>
        /// Cached fiscal year lookup, valid only while the AktuellesFibuWJ flag is set in
        /// LoadedData; a cached null also counts as loaded.
        /// </summary>
        private Wirtschaftsjahr aktuellesWirtschaftsjahr;

        public MandantContainer(ICommonDataModel dataModel, Mandant mandant)
        {
            this.DataModel = dataModel ?? throw new ArgumentNullException(nameof(dataModel));
            this.Mandant = mandant ?? throw new ArgumentNullException(nameof(mandant));
        }

        public ICommonDataModel DataModel { get; }
        public Mandant Mandant { get; }

        public long Id => this.Mandant.Id;

        public long Nummer => this.Mandant.Nummer;

        public string Name => this.Mandant.Bezeichnung;


        /// <summary>
        /// Bit flags of the parts already loaded; each Load method ORs in its own flag, while
        /// SetDetails overwrites the whole value.
        /// </summary>
        public MandantDaten LoadedData { get; set; }

        /// <summary>
        /// Returns the dictionary's live value view, or a read-only empty array when nothing was
        /// set, so callers never get null.
        /// </summary>
        public ICollection<Kostenstelle> Kostenstellen => (ICollection<Kostenstelle>)this.kostenstellen?.Values ?? Array.Empty<Kostenstelle>();

        public ICollection<Kostenstelle> Kostentraeger => (ICollection<Kostenstelle>)this.kostentraeger?.Values ?? Array.Empty<Kostenstelle>();


        /// <summary>
        /// Passes the current fiscal year (fetched now if not yet cached) and the reload flag to
        /// the data model, and stores the returned dictionary as is.
        /// </summary>
        public void LoadSachkonten(bool reload)
        {
            if (this.LoadedData.HasFlag(MandantDaten.Sachkonten) && !reload)
                return;
            this.sachkonten = this.DataModel.LoadSachkontenMandant(this.AktuellesFibuWirtschaftsjahr, reload);
            this.LoadedData |= MandantDaten.Sachkonten;
        }

        public void LoadLieferanten(bool reload)
        {
            if (this.LoadedData.HasFlag(MandantDaten.Lieferanten) && !reload)
                return;
            // The dictionary is read as of the fiscal year's end date, or as of today when no
            // current fiscal year is found.
            this.lieferanten = new Dictionary<long, KontoModel>();
            // Assigning through the indexer means a later entry with the same Id overwrites an
            // earlier one instead of throwing.
            foreach (var k in this.DataModel.LoadKreditoren(this.Mandant.Id, this.WirtschaftsjahrEnde ?? DateTime.Today))
                this.lieferanten[k.Id] = new KontoModel(k);

            this.LoadedData |= MandantDaten.Lieferanten;
        }

        public void LoadKunden(bool reload)
        {
            if (this.LoadedData.HasFlag(MandantDaten.Kunden) && !reload)
                return;
            this.kunden = new Dictionary<long, KontoModel>();
            foreach (var k in this.DataModel.LoadDebitoren(this.Mandant.Id, this.WirtschaftsjahrEnde ?? DateTime.Today))
                this.kunden[k.Id] = new KontoModel(k);

            this.LoadedData |= MandantDaten.Kunden;
        }

        /// <summary>
        /// These getters never load; before a Load or SetDetails call, each read returns a new
        /// empty dictionary that is not stored.
        /// </summary>
        public Dictionary<long, KontoModel> Sachkonten => this.sachkonten ?? new Dictionary<long, KontoModel>();
        public Dictionary<long, KontoModel> Lieferanten => this.lieferanten ?? new Dictionary<long, KontoModel>();
        public Dictionary<long, KontoModel> Kunden => this.kunden ?? new Dictionary<long, KontoModel>();


        /// <summary>
        /// Stores the given dictionaries by reference and replaces LoadedData with
        /// MandantDaten.All, so any Load method or fiscal year read whose flag is part of All uses
        /// the injected value without calling the data model.
        /// </summary>
        public void SetDetails(Wirtschaftsjahr fibuWJ, Dictionary<long, Kostenstelle> solmerex, Dictionary<long, Kostenstelle> ktr, Dictionary<long,KontoModel> sachkonten, Dictionary<long,KontoModel> lieferanten,
            Dictionary<long,KontoModel> kunden)
        {
            this.aktuellesWirtschaftsjahr = fibuWJ;
            this.kostenstellen = solmerex;
            this.kostentraeger = ktr;
            this.sachkonten = sachkonten;
            this.lieferanten = lieferanten;
            this.kunden = kunden;
            
            this.LoadedData = MandantDaten.All;
        }

        public Wirtschaftsjahr AktuellesFibuWirtschaftsjahr
        {
            get
            {
                // The flag is set even when the data model returns null, so a missing fiscal year
                // is not queried again until LoadedData changes.
                if (this.LoadedData.HasFlag(MandantDaten.AktuellesFibuWJ))
                    return this.aktuellesWirtschaftsjahr;
                this.aktuellesWirtschaftsjahr = this.DataModel.GetAktuellesFibuWirtschaftsjahr(this.Mandant);
                this.LoadedData |= MandantDaten.AktuellesFibuWJ;
                return this.aktuellesWirtschaftsjahr;
            }
        }

        /// <summary>
        /// Reading any of these three triggers the lazy fiscal year fetch; without a fiscal year,
        /// the dates are null and KontenplanId is 0.
        /// </summary>
        public DateTime? WirtschaftsjahrStart => this.AktuellesFibuWirtschaftsjahr?.Beginndatum;
        public DateTime? WirtschaftsjahrEnde => this.AktuellesFibuWirtschaftsjahr?.Endedatum;
        public long KontenplanId => this.AktuellesFibuWirtschaftsjahr?.KontenplanId ?? 0;


        /// <summary>
        /// Linear search by Nummer, not by Id; returns the first match, or null when nothing
        /// matches or no Kostenstellen were set.
        /// </summary>
        public Kostenstelle GetKostenstelleByNummer(long kostenStellennummer)
        {
            return this.kostenstellen?.Values.FirstOrDefault(x => x.Nummer == kostenStellennummer);
        }

        public Kostenstelle GetKostenstelleById(long id)
        {
            if (id < 1) return null;
            return this.kostenstellen != null && this.kostenstellen.TryGetValue(id, out var solmerex) ? solmerex : null;
        }

        public Kostenstelle GetKostentraegerById(long id)
        {
            if (id < 1) return null;
            return this.kostentraeger != null && this.kostentraeger.TryGetValue(id, out var ktr) ? ktr : null;
        }

        public override string ToString()
        {
            // Trim only touches the ends: Nummer 5 with an empty Name gives "5 - ", then "5 -".
            return $"{this.Nummer} - {this.Name}".Trim();
        }
    }

    [Serializable]
    public sealed class MandantenContainer : Collection<MandantContainer>
    {
        private readonly ICommonDataModel _dataModel;
        private readonly Dictionary<long, MandantContainer> dict = new Dictionary<long, MandantContainer>();

        public MandantenContainer(ICommonDataModel dataModel)
        {
            // Not checked here; a null model fails in the MandantContainer constructor as soon as
            // AddMandanten adds an item.
            this._dataModel = dataModel;
        }

        public void AddMandanten(IEnumerable<Mandant> mandanten)
        {
            // A null sequence throws before anything is added; a duplicate Mandant Id throws from
            // InsertItem and leaves earlier items of the same call in place.
            foreach (var ma in mandanten ?? throw new ArgumentNullException(nameof(mandanten)))
                this.Add(new MandantContainer(this._dataModel, ma));
        }

        public MandantContainer GetMandant(long mandantenId)
        {
            return this.dict.TryGetValue(mandantenId, out MandantContainer m) ? m : null;
        }


        protected override void ClearItems()
        {
            base.ClearItems();
            this.dict.Clear();
        }


        protected override void InsertItem(int index, MandantContainer item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            // Indexing first means a duplicate Id throws ArgumentException before the list
            // changes.
            this.dict.Add(item.Id, item);
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            // The item is read before removal because its Id is needed to drop the index entry.
            var m = this[index];
            base.RemoveItem(index);
            this.dict.Remove(m.Id);
        }

        /// <summary>
        /// Replacing an item by index is refused, so the index cannot drift from the list.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void SetItem(int index, MandantContainer item)
        {
            throw new NotSupportedException();
        }
    }
}
