/*
 * Models a legal person whose names, branch and merger data live in a dated JurPersDaten entry
 * wrapped in a StichtagZuordnung, next to founding and liquidation dates held directly on the
 * object and a dated company address. The read-only proxy properties read through the current
 * Daten entry, so swapping that entry changes what they return. SetDatenAll fills the full history
 * of dated entries. After that, SetDaten can make any listed entry current, since it refuses to
 * run until the history is loaded. AddDaten appends copies to that history. Equality covers the
 * Person base plus the two dates.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.Interfaces;
using Vallalia.ObjectModel;
using Vallalia.Properties;
using Vallalia;

namespace DrariRia
{
    [Serializable()]
    [DisplayName("Juristische Person")]
    [PropertyDisplayOrder("Beziehungen|Name1|Name2|Unternehmensanschrift|AnschriftPostfach|AnschriftLieferung|AnschriftZustelllung|AnschriftRechnung|Aussenstellen|Kontakte|Bankverbindungen|Standardbanken|Geschaeftsfuehrer|Gesellschafter|GesetzlicheVertreter|Steuerpflichten|Objekte|GegenstandDesUnternehmens|Branche|Rechtsform|Gruendungsdatum|Liquidationsdatum|FusionMit|Fusionsdatum")]
    [UseCategories(true)]
    public class JuristischePerson : Person
    {
        /// <summary>
        /// Current dated data entry. It is created in the constructor and replaced only by the
        /// reflection write in SetDaten, which checks for null, so within this class Daten is never
        /// null.
        /// </summary>
        private readonly StichtagZuordnung<JurPersDaten> _daten;

        private DateTime _gruendungsdatum;
        private DateTime _liquidationsdatum;
        private readonly StichtagZuordnung<Anschrift> _anschriftUntern;

        public JuristischePerson()
        {
            // Seeds the current entry with an empty JurPersDaten, so the entry has a data object
            // from the start; AddDaten() copies from it and would throw ArgumentNullException if
            // it were null.
            _daten = new StichtagZuordnung<JurPersDaten>(new JurPersDaten());
            _anschriftUntern = new StichtagZuordnung<Anschrift>();
        }

        #region Mandatory Association Members
        /// <summary>
        /// Getter only: the entry object is changed in place by SetDaten(item, gueltigAb,
        /// gueltigBis) or swapped for another history entry by SetDaten(StichtagZuordnung).
        /// </summary>
        [Required(true), ListBrowsable(false), OnReferrerDeleted(DeleteReferredAction.Cascade)]
        public virtual StichtagZuordnung<JurPersDaten> Daten
        {
            get
            {
                return _daten;
            }
        }

        #endregion

        #region Plain Properties Members

        [Category("7.1 Gründungsangaben")]
        [DisplayName("Gründungsdatum")]
        [TypeConverter(typeof(DateConverter))]
        [ListBrowsable(false), DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Gruendungsdatum
        {
            get
            {
                return _gruendungsdatum;
            }
            set
            {
                // Assigning the same date again raises nothing and leaves Changed untouched; a
                // real change marks the object changed before listeners are notified.
                if (_gruendungsdatum != value)
                {
                    _gruendungsdatum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Gruendungsdatum"));
                }
            }
        }


        [Category("7.1 Gründungsangaben")]
        [TypeConverter(typeof(DateConverter))]
        [ListBrowsable(false), DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Liquidationsdatum
        {
            get
            {
                return _liquidationsdatum;
            }
            set
            {
                if (_liquidationsdatum != value)
                {
                    _liquidationsdatum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Liquidationsdatum"));
                }
            }
        }

        #endregion

        #region Binary Association Members

        /// <summary>
        /// Getter only; the address is written in place through SetAnschriftUntern and read by
        /// GetAnschrift for the company address type.
        /// </summary>
        [Category("2.  Anschriften")]
        [DisplayName("Unternehmensanschrift")]
        [OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
        public virtual StichtagZuordnung<Anschrift> AnschriftUntern
        {
            get
            {
                return _anschriftUntern;
            }
        }

        #endregion

        #region Proxy-Eigenschaften
        /// <summary>
        /// The proxy properties below have no setters; each reads the current Daten entry and
        /// returns null, or the type's default for value types, when the entry's Eigenschaft is
        /// missing.
        /// </summary>
        [Category("1.  Allgemein")]
        [DisplayName("Name 1")]
        [Required(true)]
        [ParentProperty("Daten")]
        public String Name1
        {
            get
            {
                return Daten?.Eigenschaft?.Name1;
            }
        }


        [Category("1.  Allgemein")]
        [DisplayName("Name 2")]
        [Description("Teil des Namens, der in einer zweiten Zeile gedruckt werden soll.")]
        [ListBrowsable(false)]
        [ParentProperty("Daten")]
        public String Name2
        {
            get
            {
                return Daten?.Eigenschaft?.Name2;
            }
        }


        [Category("7.  Angaben zum Unternehmen")]
        [ListBrowsable(false)]
        [ParentProperty("Daten")]
        public string Branche
        {
            get
            {
                return Daten?.Eigenschaft?.Branche;
            }
        }


        [Category("7.2 Rechtsformwechsel")]
        [TypeConverter(typeof(DateConverter))]
        [ListBrowsable(false), DisplayFormat("dd.MM.yyyy")]
        [ParentProperty("Daten")]
        public DateTime Fusionsdatum
        {
            get
            {
                // A missing entry or data object makes the null-conditional chain yield null, and
                // ?? default then gives default(DateTime), 01.01.0001, rather than an empty date.
                var rv = Daten?.Eigenschaft?.Fusionsdatum;
                return rv ?? default;
            }
        }


        [Category("7.2 Rechtsformwechsel")]
        [DisplayName("Fusion mit")]
        [ListBrowsable(false), OnReferredDeleted(DeleteReferrerAction.SetNull), DefaultValue((string)null)]
        [ParentProperty("Daten")]
        public JuristischePerson FusionMit
        {
            get
            {
                return Daten?.Eigenschaft?.FusionMit;
            }
        }

        [ParentProperty("Daten")]
        public Geschlechter EinzelunternehmenAnrede
        {
            get
            {
                // A missing entry or data object gives the enum's zero value through ?? default.
                var rv = Daten?.Eigenschaft?.EinzelunternehmenAnrede;
                return rv ?? default;
            }
        }

        [ParentProperty("Daten")]
        public string EinzelunternehmenVorname1
        {
            get
            {
                return Daten?.Eigenschaft?.EinzelunternehmenVorname1;
            }
        }

        [ParentProperty("Daten")]
        public string EinzelunternehmenTitel1
        {
            get
            {
                return Daten?.Eigenschaft?.EinzelunternehmenTitel1;
            }
        }
        #endregion

        #region Load-Flags
        /// <summary>
        /// Load flags are plain fields: setting them raises no PropertyChanged and does not mark
        /// the object changed.
        /// </summary>
        private bool _datenLoaded;
        [System.ComponentModel.Browsable(false)]
        public bool DatenLoaded
        {
            get { return _datenLoaded; }
            set { _datenLoaded = value; }
        }

        private bool _anschriftUnternLoaded;
        [System.ComponentModel.Browsable(false)]
        public bool AnschriftUnternLoaded
        {
            get { return _anschriftUnternLoaded; }
            set { _anschriftUnternLoaded = value; }
        }
        #endregion

        /// <summary>
        /// Overwrites the current entry's data and validity range in place, without change
        /// notification and without setting Changed; the entry object and its place in DatenAll
        /// stay the same.
        /// </summary>
        public void SetDaten(
            JurPersDaten item,
            DateTime gueltigAb, DateTime gueltigBis)
        {
            _daten.Eigenschaft = item;
            _daten.GueltigAb = gueltigAb;
            _daten.GueltigBis = gueltigBis;
        }

        /// <summary>
        /// Same in-place update as SetDaten(item, ...), applied to the dated company address.
        /// </summary>
        public void SetAnschriftUntern(
            Anschrift item,
            DateTime gueltigAb, DateTime gueltigBis)
        {
            _anschriftUntern.Eigenschaft = item;
            _anschriftUntern.GueltigAb = gueltigAb;
            _anschriftUntern.GueltigBis = gueltigBis;
        }

        public override String ToString()
        {
            // Null parts concatenate as empty text, so Name1 "Muster GmbH" with no Name2 and no
            // first name gives "Muster GmbH" followed by two spaces; GetFullName trims the outer
            // spaces, but inner double spaces remain, e.g. "A  B" when only Name2 is missing.
            return Name1 + " " + Name2 + " " + EinzelunternehmenVorname1;
        }

        #region ISupportInitialize Member
        /// <summary>
        /// Both dated wrappers begin initialisation before the base does, and in EndInitialize they
        /// finish before the base.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void BeginInitialize()
        {
            ((ISupportInitialize)_daten).BeginInit();
            ((ISupportInitialize)_anschriftUntern).BeginInit();
            base.BeginInitialize();
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void EndInitialize()
        {
            ((ISupportInitialize)_daten).EndInit();
            ((ISupportInitialize)_anschriftUntern).EndInit();
            base.EndInitialize();
        }
        #endregion

        #region IAggregatable Member
        public static bool BaseObjectEquals(JuristischePerson x, JuristischePerson y)
        {
            // Short form: passes true for treatNullAndEmptyArrayAsEqual and no ignore predicate.
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(JuristischePerson x, JuristischePerson y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            // x.IsAnyNull ?? y.IsAnyNull
            if ((x == null) || (y == null))
            {
                return false;
            }

            // The base comparison gets the same ignoreProperty. The dated Daten and address are
            // not compared.
            if (!Person.BaseObjectEquals(x, y, treatNullAndEmptyArrayAsEqual, ignoreProperty))
            {
                return false;
            }
            // && binds tighter than ||, so each test reads (ignored) || (equal); a predicate
            // returning true for "Gruendungsdatum" skips that date, and the first unequal date
            // falls through to return false.
            if ((ignoreProperty != null && ignoreProperty("Gruendungsdatum") || x.Gruendungsdatum == y.Gruendungsdatum))
            {
                if ((ignoreProperty != null && ignoreProperty("Liquidationsdatum") || x.Liquidationsdatum == y.Liquidationsdatum))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// History of dated entries; filled by SetDatenAll, extended by AddDaten and exposed
        /// read-only through DatenAll.
        /// </summary>
        private readonly List<StichtagZuordnung<JurPersDaten>> datenAll = new List<StichtagZuordnung<JurPersDaten>>();

        public bool DatenAllLoaded
        {
            get
            {
                return datenAllLoaded;
            }
        }

        public ReadOnlyCollection<StichtagZuordnung<JurPersDaten>> DatenAll
        {
            get
            {
                // The wrapper is built once and is a live view over datenAll, so entries added
                // later by SetDatenAll or AddDaten appear in it without a new instance.
                if (datenAllReadOnly == null)
                {
                    datenAllReadOnly = new ReadOnlyCollection<StichtagZuordnung<JurPersDaten>>(datenAll);
                }
                return datenAllReadOnly;
            }
        }


        private ReadOnlyCollection<StichtagZuordnung<JurPersDaten>> datenAllReadOnly;
        private bool datenAllLoaded = false;

        /// <summary>
        /// Replaces the history with the given entries and ensures it holds the very instance
        /// returned by Daten, so SetDaten's membership check can find the entry currently in use.
        /// </summary>
        public void SetDatenAll(IEnumerable<StichtagZuordnung<JurPersDaten>> datenCollection)
        {
            if (datenCollection == null)
            {
                throw new ArgumentNullException(nameof(datenCollection));
            }
            // Clearing first means a repeated call replaces the history rather than appending to
            // it.
            datenAll.Clear();
            datenAll.AddRange(datenCollection);
            // An empty source still leaves a one-item history holding the current entry.
            if (datenAll.Count == 0)
            {
                datenAll.Add(this.Daten);
            }
            else
            {
                // If no entry has the current Id, the current Daten is appended instead.
                var tmp = datenAll.FindIndex(item => item.Id == this.Daten.Id);
                // Example: loaded Ids 3, 5, 8 with Daten.Id 5 puts the current instance at index 1
                // and keeps three items; with Daten.Id 9 it is appended, giving four. FindIndex
                // replaces only the first match.
                if (tmp >= 0)
                {
                    datenAll[tmp] = this.Daten;
                }
                else
                {
                    datenAll.Add(this.Daten);
                }
            }
            // Set only once the list is complete; SetDaten checks this flag before anything else
            // but null.
            datenAllLoaded = true;
        }

        /// <summary>
        /// Makes an entry from DatenAll the current one. Checks run in order: null, then the loaded
        /// flag, then membership, so a call before SetDatenAll fails even with a valid entry. The
        /// swap raises no PropertyChanged and leaves Changed unset, although every proxy property
        /// then reads the new entry.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetDaten(StichtagZuordnung<JurPersDaten> daten)
        {
            if (daten == null)
            {
                throw new ArgumentNullException(nameof(daten));
            }
            if (!this.DatenAllLoaded)
            {
                throw new InvalidOperationException("Aufruf nur möglich wenn alle Daten geladen wurden.");
            }
            if (!DatenAll.Contains(daten))
            {
                throw new InvalidOperationException("Die angegebenen Daten sind nicht in der Daten Auflistung enthalten.");
            }
            // _daten is readonly, so it is replaced through reflection on the declaring type,
            // which also works for derived runtime types.
            typeof(JuristischePerson).GetField("_daten", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(this, daten);
        }

        /// <summary>
        /// Appends a copy of the current entry's data as a new history entry; throws
        /// ArgumentNullException when Daten.Eigenschaft is null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public StichtagZuordnung<JurPersDaten> AddDaten()
        {
            return AddDaten(this.Daten.Eigenschaft);
        }

        /// <summary>
        /// Builds a fresh entry and copies Name1, Name2, Branche, Fusionsdatum and FusionMit; the
        /// Einzelunternehmen fields and the validity dates are not copied. The entry is only
        /// appended to the history and does not become current. It can be made current through
        /// SetDaten once DatenAllLoaded is true, though AddDaten itself does not require that flag.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public StichtagZuordnung<JurPersDaten> AddDaten(JurPersDaten assignDaten)
        {
            if (assignDaten == null)
            {
                throw new ArgumentNullException(nameof(assignDaten));
            }
            var rv = new StichtagZuordnung<JurPersDaten>(new JurPersDaten());
            rv.Eigenschaft.Name1 = assignDaten.Name1;
            rv.Eigenschaft.Name2 = assignDaten.Name2;
            rv.Eigenschaft.Branche = assignDaten.Branche;
            rv.Eigenschaft.Fusionsdatum = assignDaten.Fusionsdatum;
            rv.Eigenschaft.FusionMit = assignDaten.FusionMit;
            datenAll.Add(rv);
            return rv;
        }
        #endregion


        /// <summary>
        /// Only the company address type is answered here, from the current dated address with a
        /// null-safe read; every other type goes to the Person implementation.
        /// </summary>
        public override Anschrift GetAnschrift(AnschriftTypes typ)
        {
            return typ == AnschriftTypes.Unternehmensanschrift ? AnschriftUntern?.Eigenschaft : base.GetAnschrift(typ);
        }

        /// <summary>
        /// Comes from the current Daten entry, so it is null when that entry has no data.
        /// </summary>
        public override string GetBrancheBeruf()
        {
            return Branche;
        }

        public override string GetFullName()
        {
            return this.ToString().Trim();
        }
    }
}
