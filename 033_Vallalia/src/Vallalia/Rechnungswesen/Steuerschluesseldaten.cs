/*
 * Holds one dated record of a tax key: the day it is valid from, tax area, name, rate and rate
 * change, five booking accounts, the allowed chart-of-accounts numbers, and a child list of
 * per-chart-of-accounts plan entries. Every data setter marks Changed and raises PropertyChanged
 * only when the value really differs. Each reference is kept both as an object and as an id; the
 * object setters, the id setters and the Set* methods keep the two in step. Plan entries live in
 * one backing list, and a lazily built read-only view is dropped after each change to it.
 * BaseObjectEquals compares records field by field, using ids for references.
 */
using Vallalia.ComponentModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Vallalia.Rechnungswesen
{
    [Serializable()]
    [ArchivStammsatz()]
    public class Steuerschluesseldaten : BaseObject, IComparable, ISteuerschluesseldaten
    {
        /// <summary>Dated records sort by the day they are valid from.</summary>
        int IComparable.CompareTo(object obj)
        {
            // A null obj or one of another type makes the cast or member access throw. The
            // comparison includes the time of day, and records with the same GueltigAb compare as
            // 0.
            return GueltigAb.CompareTo(((Steuerschluesseldaten)obj).GueltigAb);
        }

        #region Private DataFields

        /// <summary>
        /// Cached view for Plaene. It is not serialized, so after deserialization it is null and
        /// gets rebuilt from plaeneAll on first access.
        /// </summary>
        [NonSerialized()]
        private ReadOnlyCollection<SteuerschluesseldatenPlan> plaene;
        /// <summary>
        /// Backing list of every plan entry. Entries flagged Geloescht stay here; only the lookups
        /// and the Plaene view leave them out.
        /// </summary>
        private readonly List<SteuerschluesseldatenPlan> plaeneAll = new List<SteuerschluesseldatenPlan>();

        #endregion Private DataFields

        #region Constructors

        public Steuerschluesseldaten()
        {
        }

        #endregion

        #region Nicht Datenbankwirksame Properties

        [Browsable(false)]
        public bool ChangedDatas
        {
            get
            {
                // A new record (Id 0) counts as changed even if no setter ran since creation.
                if (Changed || Id == 0)
                {
                    return true;
                }
                // Walks plaeneAll rather than Plaene, so entries flagged Geloescht are checked as
                // well.
                foreach (var dat in plaeneAll)
                {
                    if (dat.Id == 0 || dat.Changed)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public ReadOnlyCollection<SteuerschluesseldatenPlan> Plaene
        {
            get
            {
                // The cache is rebuilt only when null, and SetPlaene, AddPlaene and RemovePlaene
                // reset it. Each rebuild works on a fresh FindAll copy, so later edits to
                // plaeneAll do not show until the next reset.
                if (plaene == null)
                {
                    var list = plaeneAll.FindAll(item => !item.Geloescht);
                    // Orders by chart-of-accounts number ascending: entries with numbers 3, 1, 2
                    // are listed as 1, 2, 3.
                    list.Sort((x, y) => x.Kontenplan.Nummer.CompareTo(y.Kontenplan.Nummer));
                    plaene = list.AsReadOnly();
                }
                return plaene;
            }
        }

        #endregion

        #region Methoden

        public void SortErlaubteKontenplanNrsAllgEinstellung()
        {
            // A null or empty array leaves nothing to sort, so the method returns before
            // BeginInit.
            if ((ErlaubteKontenplanNrsAllgEinstellung == null || ErlaubteKontenplanNrsAllgEinstellung.Length == 0))
            {
                return;
            }
            ((ISupportInitialize)this).BeginInit();
            // OrderBy yields a new array, and the setter compares by reference, so even an already
            // sorted array counts as a new value. For example {5, 1, 3} becomes {1, 3, 5}.
            ErlaubteKontenplanNrsAllgEinstellung = ErlaubteKontenplanNrsAllgEinstellung.OrderBy(x => x).ToArray();
            ((ISupportInitialize)this).EndInit();
        }

        #region SteuerschluesselDaten

        [Obsolete("Nur für interne Verwendung")]
        internal void SetPlaene(IEnumerable<SteuerschluesseldatenPlan> collection)
        {
            // Replaces the whole list without checking each entry's Daten back-reference or
            // looking for duplicates.
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }
            plaeneAll.Clear();
            plaeneAll.AddRange(collection);
            // Drops the cached view so Plaene reflects the new contents.
            plaene = null;
        }

        public SteuerschluesseldatenPlan AddPlaene(Kontenplan kontenplan)
        {
            if (kontenplan == null)
            {
                throw new ArgumentNullException("kontenplan");
            }

            // Only entries not flagged Geloescht block the add. A deleted entry for the same chart
            // of accounts stays, and the new one is added beside it.
            if (FindPlanById(kontenplan.Id) != null)
            {
                throw new ArgumentException("Für denn angegebenen Kontenplan existieren bereits Daten.", "kontenplan");
            }

            var dat = new SteuerschluesseldatenPlan();
            // Id 0 marks the entry as unsaved. ChangedDatas reports it as a change, and
            // RemovePlaene removes it outright instead of flagging it.
            dat.Id = 0;
            dat.Daten = this;
            dat.Kontenplan = kontenplan;

            plaeneAll.Add(dat);
            plaene = null;
            return dat;
        }

        public SteuerschluesseldatenPlan FindPlanByNr(long kontenplanNr)
        {
            // Returns the first entry not flagged Geloescht whose chart of accounts has this
            // number, or null if there is none.
            return plaeneAll.Find(item => item.Kontenplan.Nummer == kontenplanNr && !item.Geloescht);
        }

        public SteuerschluesseldatenPlan FindPlanById(long kontenplanId)
        {
            // Matches on the entry's own KontenplanId, not on the Id of its Kontenplan object, and
            // skips entries flagged Geloescht.
            return plaeneAll.Find(item => item.KontenplanId == kontenplanId && !item.Geloescht);
        }

        public bool RemovePlaene(SteuerschluesseldatenPlan dat)
        {
            if (dat == null)
            {
                throw new ArgumentNullException("dat");
            }
            // An entry that is not in the list is reported with false, not with an exception.
            if (!plaeneAll.Contains(dat))
            {
                return false;
            }
            // An unsaved entry (Id 0) is simply dropped. A saved one is only flagged Geloescht, so
            // it stays in plaeneAll and drops out of the lookups and Plaene.
            if (dat.Id == 0L)
            {
                plaeneAll.Remove(dat);
            }
            else
            {
                dat.Geloescht = true;
            }
            // Sorts the backing list by the entry type's default ordering, which is separate from
            // the Kontenplan number order that Plaene uses.
            plaeneAll.Sort();
            plaene = null;
            return true;
        }

        #endregion

        #endregion

        #region Datenbankwirksame Properties

        [Required(true)]
        [System.ComponentModel.DefaultValue(null)]
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
        public virtual Steuerschluessel Steuerschluessel
        {
            get
            {
                return _steuerschluessel;
            }

            set
            {
                // The check is on identity: a different instance with the same Id still counts as
                // a change.
                if (object.ReferenceEquals(_steuerschluessel, value) == false)
                {
                    _steuerschluessel = value;
                    Changed = true;
                    // Keeps the stored id in step. Setting an object with Id 7 stores 7 through
                    // the id setter; that setter does not detach the object, because its Id
                    // matches. Null stores 0.
                    SteuerschluesselId = (value != null) ? value.Id : 0L;
                    OnPropertyChanged(new PropertyChangedEventArgs("Steuerschluessel"));
                }
            }
        }
        private Steuerschluessel _steuerschluessel;

        [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime GueltigAb
        {
            get
            {
                return _gueltigAb;
            }

            set
            {
                // DateTime equality compares ticks, so a value with the same day but a different
                // time still counts as a change, even though the display format shows only the
                // date.
                if (_gueltigAb != value)
                {
                    _gueltigAb = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("GueltigAb"));
                }
            }
        }
        private DateTime _gueltigAb;

        [Category("Art")]
        [Description("Steuerbereich für den dieser Steuerschlüssel gültig ist")]
        [Required(true)]
        public virtual Steuerbereiche Steuerbereich
        {
            get
            {
                return _steuerbereich;
            }

            set
            {
                if (_steuerbereich != value)
                {
                    _steuerbereich = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Steuerbereich"));
                }
            }
        }
        private Steuerbereiche _steuerbereich;

        [Category("Art")]
        [Description("Bezeichnung dieses Steuerschlüssels")]
        public virtual string Bezeichnung
        {
            get
            {
                return _bezeichnung;
            }

            set
            {
                // String comparison is by value, so assigning an equal but separate string does
                // not mark the record changed.
                if (_bezeichnung != value)
                {
                    _bezeichnung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
                }
            }
        }
        private string _bezeichnung;

        [Category("Steuersatz")]
        [Description("Aktueller Prozentsatz für diesen Steuerschlüssel")]
        [DisplayFormat("N0")]
        public virtual decimal Steuersatz
        {
            get
            {
                return _steuersatz;
            }

            set
            {
                // Decimal equality ignores scale: changing 19m to 19.0m is not a change, and no
                // event is raised.
                if (_steuersatz != value)
                {
                    _steuersatz = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Steuersatz"));
                }
            }
        }
        private decimal _steuersatz;

        [Category("Steuersatz")]
        [DisplayName("Steuersatz Reduzierung")]
        [Description("Veränderung des aktuellen Prozentsatzes für diesen Steuerschlüssel")]
        [ListBrowsable(false)]
        [DisplayFormat("N0")]
        public virtual decimal SteuersatzRed
        {
            get
            {
                return _steuersatzRed;
            }

            set
            {
                if (_steuersatzRed != value)
                {
                    _steuersatzRed = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SteuersatzRed"));
                }
            }
        }
        private decimal _steuersatzRed;

        [Category("Konten")]
        [DisplayName("Konto fällige Steuer")]
        [Description("Das Konto auf das die fällige Steuer gebucht wird")]
        [ListBrowsable(false)]
        [System.ComponentModel.DefaultValue(null)]
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
        public virtual Konto KontoFaellig
        {
            get
            {
                return _kontoFaellig;
            }

            set
            {
                // Same pattern as Steuerschluessel: identity check, then the stored id follows the
                // object, or becomes 0 for null. The other account setters below work the same
                // way.
                if (object.ReferenceEquals(_kontoFaellig, value) == false)
                {
                    _kontoFaellig = value;
                    Changed = true;
                    KontoFaelligId = (value != null) ? value.Id : 0L;
                    OnPropertyChanged(new PropertyChangedEventArgs("KontoFaellig"));
                }
            }
        }
        private Konto _kontoFaellig;

        [Category("Konten")]
        [DisplayName("Konto nicht fällige Steuer")]
        [Description("Das Konto auf das die nicht fällige Steuer gebucht wird")]
        [ListBrowsable(false)]
        [System.ComponentModel.DefaultValue(null)]
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
        public virtual Konto KontoNichtFaellig
        {
            get
            {
                return _kontoNichtFaellig;
            }

            set
            {
                if (object.ReferenceEquals(_kontoNichtFaellig, value) == false)
                {
                    _kontoNichtFaellig = value;
                    Changed = true;
                    KontoNichtFaelligId = (value != null) ? value.Id : 0L;
                    OnPropertyChanged(new PropertyChangedEventArgs("KontoNichtFaellig"));
                }
            }
        }
        private Konto _kontoNichtFaellig;

        [Category("Konten")]
        [DisplayName("Konto EU Vorsteuer")]
        [Description("Das Konto auf das die EU Vorsteuer gebucht wird")]
        [ListBrowsable(false)]
        [System.ComponentModel.DefaultValue(null)]
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
        public virtual Konto KontoVST
        {
            get
            {
                return _kontoVST;
            }

            set
            {
                if (object.ReferenceEquals(_kontoVST, value) == false)
                {
                    _kontoVST = value;
                    Changed = true;
                    KontoVSTId = (value != null) ? value.Id : 0L;
                    OnPropertyChanged(new PropertyChangedEventArgs("KontoVST"));
                }
            }
        }
        private Konto _kontoVST;

        [Category("Konten")]
        [DisplayName("Konto EU Umsatzsteuer")]
        [Description("Das Konto auf das die EU Umsatzsteuer gebucht wird")]
        [ListBrowsable(false)]
        [System.ComponentModel.DefaultValue(null)]
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
        public virtual Konto KontoUST
        {
            get
            {
                return _kontoUST;
            }

            set
            {
                if (object.ReferenceEquals(_kontoUST, value) == false)
                {
                    _kontoUST = value;
                    Changed = true;
                    KontoUSTId = (value != null) ? value.Id : 0L;
                    OnPropertyChanged(new PropertyChangedEventArgs("KontoUST"));
                }
            }
        }
        private Konto _kontoUST;

        [Category("Konten")]
        [DisplayName("Konto Skonti")]
        [Description("Das Konto auf das anfallender Skonti gebucht wird")]
        [ListBrowsable(false)]
        [System.ComponentModel.DefaultValue(null)]
        [Vallalia.ComponentModel.OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
        public virtual Konto KontoSkonti
        {
            get
            {
                return _kontoSkonti;
            }

            set
            {
                if (object.ReferenceEquals(_kontoSkonti, value) == false)
                {
                    _kontoSkonti = value;
                    Changed = true;
                    KontoSkontiId = (value != null) ? value.Id : 0L;
                    OnPropertyChanged(new PropertyChangedEventArgs("KontoSkonti"));
                }
            }
        }
        private Konto _kontoSkonti;

        [DisplayFormat("0.")]
        public virtual long[] ErlaubteKontenplanNrsAllgEinstellung
        {
            get
            {
                return _erlaubteKontenplanNrsAllgEinstellung;
            }

            set
            {
                // Arrays are compared by reference. A new array with the same contents still marks
                // Changed, while changing the existing array's elements in place raises nothing.
                if (_erlaubteKontenplanNrsAllgEinstellung != value)
                {
                    _erlaubteKontenplanNrsAllgEinstellung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ErlaubteKontenplanNrsAllgEinstellung"));
                }
            }
        }
        private long[] _erlaubteKontenplanNrsAllgEinstellung;

        #endregion


        #region internals

        /// <summary>
        /// Plain flag with no change tracking. SteuerschluesselId resets it to false when it
        /// detaches an object whose Id no longer matches.
        /// </summary>
        [Browsable(false)]
        public bool SteuerschluesselLoaded
        {
            get { return _steuerschluesselLoaded; }
            set { _steuerschluesselLoaded = value; }
        }
        private bool _steuerschluesselLoaded;

        public virtual long SteuerschluesselId
        {
            get
            {
                // While an object is attached, its Id wins over the stored field, so the getter
                // cannot disagree with the object.
                return (Steuerschluessel == null) ? _steuerschluesselId : Steuerschluessel.Id;
            }

            set
            {
                if (_steuerschluesselId != value)
                {
                    _steuerschluesselId = value;
                    OnPropertyChanged("SteuerschluesselId");
                    Changed = true;
                    // The new id differs from the attached object's Id, so the object is detached
                    // and marked as not loaded.
                    if (_steuerschluessel != null && _steuerschluessel.Id != value)
                    {
                        // Clearing the object runs its setter, which writes 0 through this id
                        // setter and so wipes the id stored just above.
                        Steuerschluessel = null;
                        _steuerschluesselLoaded = false;
                        // Restores the requested id after the clearing step set it to 0. Trace:
                        // with an object of Id 7 attached, setting 9 ends with no object, id 9 and
                        // loaded false.
                        _steuerschluesselId = value;
                        OnPropertyChanged("SteuerschluesselId");
                    }
                }
            }
        }
        private long _steuerschluesselId;

        protected internal void SetSteuerschluessel(Steuerschluessel value, bool raisePropertyChanged)
        {
            // Writes the fields directly: Changed is not touched, and the id setter's detach logic
            // is bypassed. PropertyChanged is raised only when the caller asks for it.
            _steuerschluessel = value;
            if (value == null)
            {
                _steuerschluesselId = 0L;
            }
            else
            {
                _steuerschluesselId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Steuerschluessel");
            }
        }

        [Browsable(false)]
        public bool KontoFaelligLoaded
        {
            get { return _kontoFaelligLoaded; }
            set { _kontoFaelligLoaded = value; }
        }
        private bool _kontoFaelligLoaded;

        public virtual long KontoFaelligId
        {
            get
            {
                // Mirrors SteuerschluesselId: the attached account's Id wins, and setting a
                // differing id detaches the account, clears KontoFaelligLoaded and restores the
                // requested id.
                return (KontoFaellig == null) ? _kontoFaelligId : KontoFaellig.Id;
            }

            set
            {
                if (_kontoFaelligId != value)
                {
                    _kontoFaelligId = value;
                    OnPropertyChanged("KontoFaelligId");
                    Changed = true;
                    if (_kontoFaellig != null && _kontoFaellig.Id != value)
                    {
                        // Detaching runs the KontoFaellig setter, which writes 0 here; the next
                        // lines restore the requested id.
                        KontoFaellig = null;
                        _kontoFaelligLoaded = false;
                        _kontoFaelligId = value;
                        OnPropertyChanged("KontoFaelligId");
                    }
                }
            }
        }
        private long _kontoFaelligId;

        protected internal void SetKontoFaellig(Konto value, bool raisePropertyChanged)
        {
            // Like SetSteuerschluessel: no Changed flag and an optional event. The same holds for
            // the other Set* account methods.
            _kontoFaellig = value;
            if (value == null)
            {
                _kontoFaelligId = 0L;
            }
            else
            {
                _kontoFaelligId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("KontoFaellig");
            }
        }

        [Browsable(false)]
        public bool KontoNichtFaelligLoaded
        {
            get { return _kontoNichtFaelligLoaded; }
            set { _kontoNichtFaelligLoaded = value; }
        }
        private bool _kontoNichtFaelligLoaded;

        public virtual long KontoNichtFaelligId
        {
            get
            {
                // Same object-first id rule as KontoFaelligId.
                return (KontoNichtFaellig == null) ? _kontoNichtFaelligId : KontoNichtFaellig.Id;
            }

            set
            {
                if (_kontoNichtFaelligId != value)
                {
                    _kontoNichtFaelligId = value;
                    OnPropertyChanged("KontoNichtFaelligId");
                    Changed = true;
                    if (_kontoNichtFaellig != null && _kontoNichtFaellig.Id != value)
                    {
                        // Detaching resets this id to 0 through the KontoNichtFaellig setter
                        // before the requested value is written back.
                        KontoNichtFaellig = null;
                        _kontoNichtFaelligLoaded = false;
                        _kontoNichtFaelligId = value;
                        OnPropertyChanged("KontoNichtFaelligId");
                    }
                }
            }
        }
        private long _kontoNichtFaelligId;

        protected internal void SetKontoNichtFaellig(Konto value, bool raisePropertyChanged)
        {
            _kontoNichtFaellig = value;
            if (value == null)
            {
                _kontoNichtFaelligId = 0L;
            }
            else
            {
                _kontoNichtFaelligId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("KontoNichtFaellig");
            }
        }

        [Browsable(false)]
        public bool KontoVSTLoaded
        {
            get { return _kontoVSTLoaded; }
            set { _kontoVSTLoaded = value; }
        }
        private bool _kontoVSTLoaded;

        public virtual long KontoVSTId
        {
            get
            {
                // Same object-first id rule as KontoFaelligId.
                return (KontoVST == null) ? _kontoVSTId : KontoVST.Id;
            }

            set
            {
                if (_kontoVSTId != value)
                {
                    _kontoVSTId = value;
                    OnPropertyChanged("KontoVSTId");
                    Changed = true;
                    if (_kontoVST != null && _kontoVST.Id != value)
                    {
                        // Detaching resets this id to 0 through the KontoVST setter before the
                        // requested value is written back.
                        KontoVST = null;
                        _kontoVSTLoaded = false;
                        _kontoVSTId = value;
                        OnPropertyChanged("KontoVSTId");
                    }
                }
            }
        }
        private long _kontoVSTId;

        protected internal void SetKontoVST(Konto value, bool raisePropertyChanged)
        {
            _kontoVST = value;
            if (value == null)
            {
                _kontoVSTId = 0L;
            }
            else
            {
                _kontoVSTId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("KontoVST");
            }
        }

        [Browsable(false)]
        public bool KontoUSTLoaded
        {
            get { return _kontoUSTLoaded; }
            set { _kontoUSTLoaded = value; }
        }
        private bool _kontoUSTLoaded;

        public virtual long KontoUSTId
        {
            get
            {
                // Same object-first id rule as KontoFaelligId.
                return (KontoUST == null) ? _kontoUSTId : KontoUST.Id;
            }

            set
            {
                if (_kontoUSTId != value)
                {
                    _kontoUSTId = value;
                    OnPropertyChanged("KontoUSTId");
                    Changed = true;
                    if (_kontoUST != null && _kontoUST.Id != value)
                    {
                        // Detaching resets this id to 0 through the KontoUST setter before the
                        // requested value is written back.
                        KontoUST = null;
                        _kontoUSTLoaded = false;
                        _kontoUSTId = value;
                        OnPropertyChanged("KontoUSTId");
                    }
                }
            }
        }
        private long _kontoUSTId;

        protected internal void SetKontoUST(Konto value, bool raisePropertyChanged)
        {
            _kontoUST = value;
            if (value == null)
            {
                _kontoUSTId = 0L;
            }
            else
            {
                _kontoUSTId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("KontoUST");
            }
        }

        [Browsable(false)]
        public bool KontoSkontiLoaded
        {
            get { return _kontoSkontiLoaded; }
            set { _kontoSkontiLoaded = value; }
        }
        private bool _kontoSkontiLoaded;

        public virtual long KontoSkontiId
        {
            get
            {
                // Same object-first id rule as KontoFaelligId.
                return (KontoSkonti == null) ? _kontoSkontiId : KontoSkonti.Id;
            }

            set
            {
                if (_kontoSkontiId != value)
                {
                    _kontoSkontiId = value;
                    OnPropertyChanged("KontoSkontiId");
                    Changed = true;
                    if (_kontoSkonti != null && _kontoSkonti.Id != value)
                    {
                        // Detaching resets this id to 0 through the KontoSkonti setter before the
                        // requested value is written back.
                        KontoSkonti = null;
                        _kontoSkontiLoaded = false;
                        _kontoSkontiId = value;
                        OnPropertyChanged("KontoSkontiId");
                    }
                }
            }
        }
        private long _kontoSkontiId;

        protected internal void SetKontoSkonti(Konto value, bool raisePropertyChanged)
        {
            _kontoSkonti = value;
            if (value == null)
            {
                _kontoSkontiId = 0L;
            }
            else
            {
                _kontoSkontiId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("KontoSkonti");
            }
        }
        #endregion

        #region Equals
        public static bool BaseObjectEquals(Steuerschluesseldaten x, Steuerschluesseldaten y)
        {
            // Default comparison: a null and an empty allowed-numbers array count as equal, and no
            // property is skipped.
            return BaseObjectEquals(x, y, true, (Predicate<string>)null);
        }

        /// <summary>
        /// ignoreProperty gets each property name and skips that comparison when it returns true.
        /// For example, n =&gt; n == "GueltigAb" makes two records that differ only in their date
        /// equal.
        /// </summary>
        public static bool BaseObjectEquals(Steuerschluesseldaten x, Steuerschluesseldaten y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // same instance or both null
            if (object.ReferenceEquals(x, y)) { return true; }
            // at least one has no assigned instance
            if (x == null || y == null)
            {
                return false;
            }
            // References are compared by id through the Id getters, so an attached object's Id is
            // used. The plan entries and the record's own Id are not part of the comparison.
            return
            (
                ((ignoreProperty != null && ignoreProperty("SteuerschluesselId"))  || x.SteuerschluesselId == y.SteuerschluesselId) &&
                ((ignoreProperty != null && ignoreProperty("GueltigAb"))  || x.GueltigAb == y.GueltigAb) &&
                ((ignoreProperty != null && ignoreProperty("Steuerbereich"))  || x.Steuerbereich == y.Steuerbereich) &&
                ((ignoreProperty != null && ignoreProperty("Bezeichnung"))  || x.Bezeichnung == y.Bezeichnung) &&
                ((ignoreProperty != null && ignoreProperty("Steuersatz"))  || x.Steuersatz == y.Steuersatz) &&
                ((ignoreProperty != null && ignoreProperty("SteuersatzRed"))  || x.SteuersatzRed == y.SteuersatzRed) &&
                ((ignoreProperty != null && ignoreProperty("KontoFaelligId"))  || x.KontoFaelligId == y.KontoFaelligId) &&
                ((ignoreProperty != null && ignoreProperty("KontoNichtFaelligId"))  || x.KontoNichtFaelligId == y.KontoNichtFaelligId) &&
                ((ignoreProperty != null && ignoreProperty("KontoVSTId"))  || x.KontoVSTId == y.KontoVSTId) &&
                ((ignoreProperty != null && ignoreProperty("KontoUSTId"))  || x.KontoUSTId == y.KontoUSTId) &&
                ((ignoreProperty != null && ignoreProperty("KontoSkontiId"))  || x.KontoSkontiId == y.KontoSkontiId) &&
                ((ignoreProperty != null && ignoreProperty("ErlaubteKontenplanNrsAllgEinstellung"))  || Vallalia.Common.ArrayHelper.Equals(x.ErlaubteKontenplanNrsAllgEinstellung, y.ErlaubteKontenplanNrsAllgEinstellung, treatNullAndEmptyArrayAsEqual)) &&
                true
            );
        }
        #endregion Equals
    }
}
