/*
 * Assigns a PrueffeldBase to a Stammdaten.SbBase, with both references required and cascading on
 * delete. Each reference is held as an object plus a long id. The object setters write the id (0
 * for null); the id setters drop a loaded object whose Id no longer matches and clear its Loaded
 * flag. SetPrueffeld and SetSachbearbeiter attach objects without setting Changed.
 * BaseObjectEquals treats two rows as equal when both ids match.
 */
using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PrueffeldSachbearbeiter : BaseObject
    {
        private PrueffeldBase _prueffeld;
        private Stammdaten.SbBase _sachbearbeiter;

        public PrueffeldSachbearbeiter() { }

        /// <summary>
        /// The check is by reference, so a different instance with the same Id still sets Changed.
        /// The id is then synced through PrueffeldId, whose mismatch branch is skipped because
        /// _prueffeld already holds the new object.
        /// </summary>
        [Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual PrueffeldBase Prueffeld
        {
            get { return _prueffeld; }
            set
            {
                if (!object.ReferenceEquals(_prueffeld, value))
                {
                    _prueffeld = value;
                    Changed = true;
                    this.PrueffeldId = (value != null ? value.Id : 0);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Prueffeld"));
                }
            }
        }

        /// <summary>
        /// Same pattern as Prueffeld, syncing SachbearbeiterId.
        /// </summary>
        [Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Stammdaten.SbBase Sachbearbeiter
        {
            get { return _sachbearbeiter; }
            set
            {
                if (!object.ReferenceEquals(_sachbearbeiter, value))
                {
                    _sachbearbeiter = value;
                    Changed = true;
                    this.SachbearbeiterId = (value != null ? value.Id : 0);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));
                }
            }
        }

        [Browsable(false)]
        public bool PrueffeldLoaded { get { return _prueffeldLoaded; }set { _prueffeldLoaded = value; } }

        private bool _prueffeldLoaded;

        private long _prueffeldId;

        /// <summary>
        /// The getter prefers the loaded object's Id, so a stale stored number cannot show while an
        /// object is attached.
        /// </summary>
        public virtual long PrueffeldId
        {
            get
            {
                return (Prueffeld == null) ? _prueffeldId : Prueffeld.Id;
            }
            set
            {
                if (_prueffeldId != value)
                {
                    _prueffeldId = value;
                    this.OnPropertyChanged("PrueffeldId");
                    Changed = true;

                    // Clearing Prueffeld passes through its setter, which writes the id as 0, so
                    // the requested id is stored and raised again afterwards. For example, with a
                    // loaded Prueffeld of Id 3, setting 9 leaves PrueffeldId at 9, Prueffeld null
                    // and PrueffeldLoaded false.
                    if ((_prueffeld != null) && (_prueffeld.Id != value))
                    {
                        this.Prueffeld = null;
                        _prueffeldLoaded = false;
                        _prueffeldId = value;
                        this.OnPropertyChanged("PrueffeldId");
                    }
                }
            }
        }

        /// <summary>
        /// Direct assignment for loading code: it sets the field and id without Changed, without
        /// mismatch handling and without touching PrueffeldLoaded, and raises the event only when
        /// asked.
        /// </summary>
        protected internal void SetPrueffeld(PrueffeldBase value, bool raisePropertyChanged)
        {
            _prueffeld = value;
            if (value == null)
            {
                _prueffeldId = 0;
            }
            else
            {
                _prueffeldId = value.Id;
            }
            if (raisePropertyChanged)
                this.OnPropertyChanged("Prueffeld");
        }

        [Browsable(false)]
        public bool SachbearbeiterLoaded { get { return _sachbearbeiterLoaded; }set { _sachbearbeiterLoaded = value; } }

        private bool _sachbearbeiterLoaded;

        private long _sachbearbeiterId;

        /// <summary>
        /// Works like PrueffeldId, including restoring the id after the object is cleared.
        /// </summary>
        public virtual long SachbearbeiterId
        {
            get
            {
                return (Sachbearbeiter == null) ? _sachbearbeiterId : Sachbearbeiter.Id;
            }
            set
            {
                if (_sachbearbeiterId != value)
                {
                    _sachbearbeiterId = value;
                    this.OnPropertyChanged("SachbearbeiterId");
                    Changed = true;

                    if ((_sachbearbeiter != null) && (_sachbearbeiter.Id != value))
                    {
                        this.Sachbearbeiter = null;
                        _sachbearbeiterLoaded = false;
                        _sachbearbeiterId = value;
                        this.OnPropertyChanged("SachbearbeiterId");
                    }
                }
            }
        }

        /// <summary>
        /// Same as SetPrueffeld, for the Sachbearbeiter pair.
        /// </summary>
        protected internal void SetSachbearbeiter(Stammdaten.SbBase value, bool raisePropertyChanged)
        {
            _sachbearbeiter = value;
            if (value == null)
            {
                _sachbearbeiterId = 0;
            }
            else
            {
                _sachbearbeiterId = value.Id;
            }
            if (raisePropertyChanged)
                this.OnPropertyChanged("Sachbearbeiter");
        }


        public static bool BaseObjectEquals(PrueffeldSachbearbeiter x, PrueffeldSachbearbeiter y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Returns true for the same reference or two nulls and false for a single null. Otherwise
        /// both ids must match, or be skipped by name through ignoreProperty. Objects are not
        /// compared, only their ids.
        /// </summary>
        public static bool BaseObjectEquals(PrueffeldSachbearbeiter x, PrueffeldSachbearbeiter y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y)) return true;
            if ((x == null) || (y == null)) return false;
            if (((ignoreProperty != null) && ignoreProperty("PrueffeldId")) || (x.PrueffeldId == y.PrueffeldId))
                if (((ignoreProperty != null) && ignoreProperty("SachbearbeiterId")) || (x.SachbearbeiterId == y.SachbearbeiterId))
                    return true;
            return false;
        }
    }
}
