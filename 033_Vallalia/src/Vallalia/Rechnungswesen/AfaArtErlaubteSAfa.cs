/*
 * Keeps two AfaArt references, AfaArt and ErlaubteSafaArt, each paired with a numeric id so that
 * the id is still known when the object is not loaded. The public reference setters mark the
 * object Changed, write the new Id through the matching Id property and then raise a change event.
 * The Id setters drop a loaded reference whose Id no longer matches. The Set methods assign the
 * reference and id without touching Changed. BaseObjectEquals compares only the two ids.
 */
using System;
using System.ComponentModel;
using System.Security.Permissions;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
    [Serializable()]
    public class AfaArtErlaubteSAfa : BaseObject
    {

        [Required(true)]
        [DefaultValue(null)]
        public virtual AfaArt AfaArt
        {
            get
            {
                return _afaArt;
            }
            set
            {
                // The comparison is by reference, so assigning the same instance again raises
                // nothing and leaves Changed as it is.
                if (_afaArt != value)
                {
                    // The field is assigned before AfaArtId so that the id setter's mismatch check
                    // sees the new object, finds matching Ids and keeps the reference.
                    _afaArt = value;
                    Changed = true;
                    // Null is written as id 0, so 0 means no AfaArt both here and in
                    // BaseObjectEquals. If the new object's Id equals the stored id, AfaArtId
                    // raises no event of its own.
                    if (value != null) AfaArtId = value.Id;
                    else AfaArtId = 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("AfaArt"));
                }
            }
        }
        [Required(true)]
        [DefaultValue(null)]
        public virtual AfaArt ErlaubteSafaArt
        {
            get
            {
                return _erlaubteSafaArt;
            }
            set
            {
                if (_erlaubteSafaArt != value)
                {
                    _erlaubteSafaArt = value;
                    Changed = true;
                    if (value != null) ErlaubteSafaArtId = value.Id;
                    else ErlaubteSafaArtId = 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("ErlaubteSafaArt"));
                }
            }
        }

        AfaArt _afaArt;
        AfaArt _erlaubteSafaArt;

        #region helper
        bool _afaArtLoaded = false;
        long _afaArtId = 0;
        bool _erlaubteSafaArtLoaded = false;
        long _erlaubteSafaArtId = 0;
        #endregion

        /// <summary>
        /// Creates a new AfaArtErlaubteSAfa object.
        /// </summary>
        public AfaArtErlaubteSAfa()
        {
        }

        /// <summary>
        /// Writes the reference and id directly, with no Changed flag and no AfaArtId event. The
        /// AfaArt event is raised only when asked for, and AfaArtLoaded is left as it is.
        /// </summary>
        protected internal void SetAfaArt(AfaArt value, bool raisePropertyChanged)
        {
            _afaArt = value;
            if (value == null) _afaArtId = 0;
            else _afaArtId = value.Id;
            if (raisePropertyChanged) OnPropertyChanged("AfaArt");
        }

        /// <summary>
        /// Plain flag. In this class only the AfaArtId setter writes it, setting it to false when
        /// it drops a mismatched reference.
        /// </summary>
        [Browsable(false)]
        public bool AfaArtLoaded
        {
            get
            {
                return _afaArtLoaded;
            }
            set
            {
                _afaArtLoaded = value;
            }
        }

        public virtual long AfaArtId
        {
            get
            {
                // A loaded object's Id takes precedence, and the stored id is the fallback while
                // AfaArt is null.
                return AfaArt != null ? AfaArt.Id : _afaArtId;
            }
            set
            {
                // The guard compares against the stored field, so writing the id it already holds
                // does nothing.
                if (_afaArtId != value)
                {
                    _afaArtId = value;
                    OnPropertyChanged("AfaArtId");
                    Changed = true;
                    // Example with a loaded AfaArt of Id 4 and value 9: _afaArtId becomes 9.
                    // AfaArt = null then runs the reference setter, which calls AfaArtId = 0 and
                    // zeroes the stored id. The next assignment restores 9, and listeners see
                    // AfaArtId raised three times.
                    if (_afaArt != null && _afaArt.Id != value)
                    {
                        AfaArt = null;
                        AfaArtLoaded = false;
                        _afaArtId = value;
                        OnPropertyChanged("AfaArtId");
                    }
                }
            }
        }

        /// <summary>
        /// Same direct assignment as SetAfaArt, here for ErlaubteSafaArt, with no Changed flag and
        /// no id event.
        /// </summary>
        protected internal void SetErlaubteSafaArt(AfaArt value, bool raisePropertyChanged)
        {
            _erlaubteSafaArt = value;
            if (value == null) _erlaubteSafaArtId = 0;
            else _erlaubteSafaArtId = value.Id;
            if (raisePropertyChanged) OnPropertyChanged("ErlaubteSafaArt");
        }

        [Browsable(false)]
        public bool ErlaubteSafaArtLoaded
        {
            get
            {
                return _erlaubteSafaArtLoaded;
            }
            set
            {
                _erlaubteSafaArtLoaded = value;
            }
        }

        public virtual long ErlaubteSafaArtId
        {
            get
            {
                // Falls back to the stored id while ErlaubteSafaArt is null.
                return ErlaubteSafaArt != null ? ErlaubteSafaArt.Id : _erlaubteSafaArtId;
            }
            set
            {
                if (_erlaubteSafaArtId != value)
                {
                    _erlaubteSafaArtId = value;
                    OnPropertyChanged("ErlaubteSafaArtId");
                    Changed = true;
                    // Same drop-and-restore sequence as AfaArtId. Clearing the reference writes 0,
                    // so the requested id has to be written again afterwards.
                    if (_erlaubteSafaArt != null && _erlaubteSafaArt.Id != value)
                    {
                        ErlaubteSafaArt = null;
                        ErlaubteSafaArtLoaded = false;
                        _erlaubteSafaArtId = value;
                        OnPropertyChanged("ErlaubteSafaArtId");
                    }
                }
            }
        }

        #region BaseObject equivalence
        /// <summary>
        /// Checks for equivalence with another BaseObject-derived object.
        /// </summary>
        public static bool BaseObjectEquals(AfaArtErlaubteSAfa x, AfaArtErlaubteSAfa y)
        {
            // Passes true and no predicate, so both ids are compared.
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Checks for equivalence with another BaseObject-derived object.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">Specifies, whether null references and
        /// empty arrays are to be treated as equal.</param>
        public static bool BaseObjectEquals(AfaArtErlaubteSAfa x, AfaArtErlaubteSAfa y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Identical references, including two nulls, are equal, while exactly one null is not.
            if (object.ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            // Ids are compared rather than references, so an instance holding only a stored id
            // equals one with a loaded object of that Id. If ignoreProperty returns true for a
            // name, that comparison is skipped.
            return (
                (((ignoreProperty != null && ignoreProperty("AfaArtId")) || x.AfaArtId == y.AfaArtId)
                    && ((ignoreProperty != null && ignoreProperty("ErlaubteSafaArtId")) || x.ErlaubteSafaArtId == y.ErlaubteSafaArtId)
                )
            );
        }
        #endregion
    }
}
