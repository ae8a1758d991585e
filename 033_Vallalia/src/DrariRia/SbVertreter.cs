/*
 * Links one SbBase entry (Sb) to another (Vertreter), ranked by Prio. Each reference is held both
 * as a loaded object and as an Id. Setting the object also sets the Id, setting a different Id
 * drops a loaded object whose Id no longer matches, and the Id getters prefer the loaded object.
 * SetSb and SetVertreter write object and Id without marking the object Changed. BaseObjectEquals
 * compares the two Ids and Prio, and Nummer and the name properties read through the Vertreter
 * object.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Vallalia.ComponentModel;
using Vallalia;

namespace DrariRia
{
    /// <summary>
    /// Business object: SbVertreter. 
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{Prio}: {Nummer} {FullName}; Gelöscht: {Geloescht}")]
    public class SbVertreter : BaseObject
    {
        private SbBase _sb = default(SbBase);
        private SbBase _vertreter = default(SbBase);
        private int _prio = default(int);
        private bool _sbLoaded = false;
        private long _sbId = default(long);

        private bool _vertreterLoaded = false;
        private long _vertreterId = default(long);


        /// <summary>
        /// Ctor
        /// </summary>
        public SbVertreter()
        {
        }

        #region Properties

        /// <summary>
        /// Sb.
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue((string)null)]
        virtual public SbBase Sb
        {
            get
            {
                return _sb;
            }
            set
            {
                // Reference comparison: assigning a different instance with the same data still
                // marks Changed.
                if (!ReferenceEquals(this._sb, value))
                {
                    _sb = value;
                    Changed = true;
                    // The Id is synced through SbId. If the new object's Id equals the stored Id,
                    // that setter returns early and raises no SbId event.
                    this.SbId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Sb"));
                }
            }
        }

        /// <summary>
        /// Vertreter.
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue((string)null)]
        virtual public SbBase Vertreter
        {
            get
            {
                return _vertreter;
            }
            set
            {
                if (!ReferenceEquals(this._vertreter, value))
                {
                    _vertreter = value;
                    Changed = true;
                    this.VertreterId = (value != null) ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Vertreter"));
                }
            }
        }

        /// <summary>
        /// Prio.
        /// </summary>
        [Required(true)]
        [DisplayFormat("0.")]
        virtual public int Prio
        {
            get
            {
                return _prio;
            }
            set
            {
                if (_prio != value)
                {
                    _prio = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Prio"));
                }
            }
        }

        [Browsable(false)]
        public bool SbLoaded
        {
            get
            {
                return _sbLoaded;
            }
            set
            {
                _sbLoaded = value;
            }
        }

        /// <summary>
        /// The Id of the Sb.
        /// </summary>
        virtual public long SbId
        {
            get
            {
                return (Sb != null) ? Sb.Id : _sbId;
            }
            set
            {
                // Assigning the current Id again returns here, so it neither raises an event nor
                // marks Changed.
                if (_sbId == value) return;
                _sbId = value;
                OnPropertyChanged("SbId");
                Changed = true;

                // Example: SbId = 7 while the loaded Sb has Id 5. _sbId becomes 7, then Sb = null
                // runs the Sb setter, which writes SbId 0. The following lines reset the loaded
                // flag and put 7 back, so the new Id survives the clearing.
                if (_sb != null && _sb.Id != value)
                {
                    Sb = null;
                    _sbLoaded = false;
                    _sbId = value;
                    OnPropertyChanged("SbId");
                }
            }
        }
        /// <summary>
        /// Writes object and Id directly, bypassing the Sb and SbId setters. Changed and SbLoaded
        /// stay as they are, SbId raises no event, and 'Sb' is raised only on request.
        /// </summary>
        protected internal void SetSb(SbBase value, bool raisePropertyChanged)
        {
            _sb = value;
            if (value == null)
                _sbId = 0;
            else
                _sbId = value.Id;

            if (raisePropertyChanged)
                OnPropertyChanged("Sb");
        }

        [Browsable(false)]
        public bool VertreterLoaded
        {
            get
            {
                return _vertreterLoaded;
            }
            set
            {
                _vertreterLoaded = value;
            }
        }

        /// <summary>
        /// The Id of the Vertreter.
        /// </summary>
        virtual public long VertreterId
        {
            get
            {
                return (Vertreter != null) ? Vertreter.Id : _vertreterId;
            }
            set
            {
                if (_vertreterId == value) return;
                _vertreterId = value;
                OnPropertyChanged("VertreterId");
                Changed = true;

                // Same rules as SbId: a loaded Vertreter with another Id is dropped, and the new
                // Id is restored after the Vertreter setter has set it to 0.
                if (_vertreter != null && _vertreter.Id != value)
                {
                    Vertreter = null;
                    _vertreterLoaded = false;
                    _vertreterId = value;
                    OnPropertyChanged("VertreterId");
                }
            }
        }
        /// <summary>
        /// Like SetSb, writes the Vertreter object and its Id without marking Changed.
        /// </summary>
        protected internal void SetVertreter(SbBase value, bool raisePropertyChanged)
        {
            _vertreter = value;
            if (value == null)
                _vertreterId = 0;
            else
                _vertreterId = value.Id;

            if (raisePropertyChanged)
                OnPropertyChanged("Vertreter");
        }
        #endregion

        public static bool BaseObjectEquals(SbVertreter x, SbVertreter y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(SbVertreter x, SbVertreter y,
            bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same instance, including both being null, is equal; exactly one null is not.
            if (ReferenceEquals(x, y))
                return true;

            if (x == null || y == null)
                return false;

            // Each check passes when ignoreProperty returns true for its name or when the values
            // match. The Id getters are used, so a loaded object and a bare Id with the same value
            // compare equal. The two-argument overload passes null, so all three values are
            // compared.
            if (!((ignoreProperty != null && ignoreProperty("SbId")) || x.SbId == y.SbId))
                return false;

            if (!((ignoreProperty != null && ignoreProperty("VertreterId")) || x.VertreterId == y.VertreterId))
                return false;

            if (!((ignoreProperty != null && ignoreProperty("Prio")) || x.Prio == y.Prio))
                return false;
            return true;
        }


        public int Nummer
        {
            get
            {
                // Without a Vertreter object the result is 0, even when VertreterId is set.
                if (Vertreter != null) return Vertreter.SBNummer;
                return 0;
            }
        }

        public string FullName
        {
            get
            {
                // Names come only from a Vertreter that is a Sachbearbeiter; any other SbBase, or
                // none, gives null.
                if (Vertreter is Sachbearbeiter sb)
                    return sb.FullName;
                return null;
            }
        }

        public string Name
        {
            get
            {
                if (Vertreter is Sachbearbeiter sb) return sb.Name;
                return null;
            }
        }

        public string Vorname
        {
            get
            {
                if (Vertreter is Sachbearbeiter sb)
                    return sb.Vorname;
                return null;
            }
        }
    }
}
