/*
 * Holds one link between a UAuftragBase and a Stammdaten.SbBase, with a decimal StdSatz and a
 * BeginntAm date, and keeps each reference in step with its long key. Setting a reference copies
 * its Id into the key. Setting a key that differs from a loaded reference's Id drops that
 * reference and clears its Loaded flag. Every changing setter sets Changed and raises
 * PropertyChanged. SetAuftrag and SetSachbearbeiter assign a reference without setting Changed,
 * and BaseObjectEquals compares two instances by keys and values.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Vallalia.Kanzlei
{
    #region UAuftragSB
    /// <summary>
    /// Generic Auftrag-Sachbearbeiter (M:N-Relation)
    /// </summary>
    [Serializable]
    public class UAuftragSB : BaseObject
    {
        #region private fields

        private UAuftragBase _auftrag;
        private Stammdaten.SbBase _sachbearbeiter;
        private decimal _stdSatz;
        private DateTime _beginntAm;

        private bool _auftragLoaded;
        /// <summary>
        /// Key used while _auftrag is null; once a reference is loaded, AuftragId reads its Id
        /// instead.
        /// </summary>
        private long _auftragId;
        private bool _sachbearbeiterLoaded;
        private long _sachbearbeiterId;
        #endregion

        public UAuftragSB() : base() { }

        #region reference mapping

        [Vallalia.ComponentModel.Required(true)]
        [ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual UAuftragBase Auftrag
        {
            get { return _auftrag; }
            set
            {
                // Identity comparison, so assigning a different instance with the same Id still
                // counts as a change.
                if (!ReferenceEquals(_auftrag, value))
                {
                    _auftrag = value;
                    // _auftrag already holds the new value when AuftragId is set below, so that
                    // setter sees matching Ids and does not clear the reference; null stores key
                    // 0.
                    Changed = true;

                    // update id only
                    this.AuftragId = value != null ? value.Id : 0;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Auftrag"));
                }
            }
        }

        [Vallalia.ComponentModel.Required(true)]
        [ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Stammdaten.SbBase Sachbearbeiter
        {
            get { return _sachbearbeiter; }
            set
            {
                if (!ReferenceEquals(_sachbearbeiter, value))
                {
                    _sachbearbeiter = value;
                    Changed = true;

                    // update id only
                    this.SachbearbeiterId = value != null ? value.Id : 0;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));
                }
            }
        }

        #endregion

        #region properties excluding references

        [Vallalia.ComponentModel.DisplayFormat("N0")]
        public virtual decimal StdSatz
        {
            get { return _stdSatz; }
            set
            {
                // Decimal equality is by value, so assigning 1.00 over 1.0 raises no event and
                // leaves Changed untouched.
                if (_stdSatz != value)
                {
                    _stdSatz = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("StdSatz"));
                }
            }
        }

        [DisplayName("Beginnt am")]
        [Description("Geplantes Beginndatum der Arbeiten für diesen Sachbearbeiter")]
        public virtual DateTime BeginntAm
        {
            get { return _beginntAm; }
            set
            {
                if (_beginntAm != value)
                {
                    _beginntAm = value;
                    Changed = true;

                    this.OnPropertyChanged(new PropertyChangedEventArgs("BeginntAm"));
                }
            }
        }
        #endregion

        #region properties exposing foreign key of references

        [System.ComponentModel.Browsable(false)]
        public bool AuftragLoaded
        {
            get { return _auftragLoaded; }
            set { _auftragLoaded = value; }
        }

        /// <summary>
        /// Foreign key of property/reference Auftrag
        /// </summary>
        public virtual long AuftragId
        {
            // Prefers the loaded reference's Id, so a later change to that Id shows here even
            // though _auftragId still holds the older number.
            get { return (this.Auftrag != null ? this.Auftrag.Id : _auftragId); }
            set
            {
                // Compares against the stored field, not the getter.
                if (_auftragId != value)
                {
                    _auftragId = value;
                    this.OnPropertyChanged("AuftragId");
                    Changed = true;

                    // update reference
                    if ((_auftrag != null) && (_auftrag.Id != value))
                    {
                        // Example: setting key 5 while the loaded Auftrag has Id 3 runs the
                        // Auftrag setter, which writes key 0. The next lines restore 5 and raise
                        // AuftragId again so listeners see the final value.
                        Auftrag = null;
                        _auftragLoaded = false;
                        _auftragId = value;
                        this.OnPropertyChanged("AuftragId");
                    }
                }
            }
        }

        /// <summary>
        /// Writes reference and key directly, skipping Changed and the mismatch check; only an
        /// Auftrag event is raised, and only on request.
        /// </summary>
        protected internal void SetAuftrag(UAuftragBase value, bool raisePropertyChanged)
        {
            _auftrag = value;
            if (value == null) _auftragId = 0;
            else _auftragId = value.Id;
            if (raisePropertyChanged) this.OnPropertyChanged("Auftrag");
        }

        [System.ComponentModel.Browsable(false)]
        public bool SachbearbeiterLoaded
        {
            get { return _sachbearbeiterLoaded; }
            set { _sachbearbeiterLoaded = value; }
        }

        /// <summary>
        /// Foreign key of property/reference Sachbearbeiter
        /// </summary>
        public virtual long SachbearbeiterId
        {
            // Same precedence as AuftragId: a loaded Sachbearbeiter's Id wins over the stored key.
            get { return (this.Sachbearbeiter != null ? this.Sachbearbeiter.Id : _sachbearbeiterId); }
            set
            {
                if (_sachbearbeiterId != value)
                {
                    _sachbearbeiterId = value;
                    this.OnPropertyChanged("SachbearbeiterId");
                    Changed = true;

                    // update reference
                    if ((_sachbearbeiter != null) && (_sachbearbeiter.Id != value))
                    {
                        // As with Auftrag, clearing the reference resets the key to 0 through the
                        // reference setter, so the key is written back afterwards.
                        Sachbearbeiter = null;
                        _sachbearbeiterLoaded = false;
                        _sachbearbeiterId = value;
                        this.OnPropertyChanged("SachbearbeiterId");
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors SetAuftrag: no Changed flag and no SachbearbeiterId event.
        /// </summary>
        protected internal void SetSachbearbeiter(Stammdaten.SbBase value, bool raisePropertyChanged)
        {
            _sachbearbeiter = value;
            if (value == null) _sachbearbeiterId = 0;
            else _sachbearbeiterId = value.Id;
            if (raisePropertyChanged) this.OnPropertyChanged("Sachbearbeiter");
        }

        #endregion

        public static bool BaseObjectEquals(Kanzlei.UAuftragSB x, Kanzlei.UAuftragSB y)
        {
            // Uses no property filter.
            return BaseObjectEquals(x, y, true, null);
        }
        public static bool BaseObjectEquals(Kanzlei.UAuftragSB x, Kanzlei.UAuftragSB y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (System.Object.ReferenceEquals(x, y)) return true;
            // Exactly one null makes them unequal; two nulls already returned true above.
            if ((x == null) || (y == null)) return false;

            // References are compared only by their key getters, so two links to different
            // instances with equal Ids are equal. ignoreProperty receives each property name;
            // returning true for "StdSatz" skips that check, so rates 10 and 20 then compare
            // equal.
            return (
                ((ignoreProperty != null && ignoreProperty("AuftragId")) || (x.AuftragId == y.AuftragId)) &&
                ((ignoreProperty != null && ignoreProperty("SachbearbeiterId")) || (x.SachbearbeiterId == y.SachbearbeiterId)) &&
                ((ignoreProperty != null && ignoreProperty("StdSatz")) || (x.StdSatz == y.StdSatz)) &&
                ((ignoreProperty != null && ignoreProperty("BeginntAm")) || (x.BeginntAm == y.BeginntAm)) &&
                true);
        }

    }
    #endregion // UAuftragSB

}
