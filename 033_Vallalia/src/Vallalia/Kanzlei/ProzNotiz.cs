/*
 * Links a NotizBase to a process and an element, both identified by Guid. The Notiz reference is
 * held as an object plus a long id and kept in step the same way as the other reference pairs: the
 * object setter writes the id, and a conflicting id drops the object. BaseObjectEquals compares
 * the note id and both Guids.
 */
using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
    [Serializable]
    public class ProzNotiz : BaseObject
    {
        private NotizBase _notiz;
        private Guid _prozessGuid;
        private Guid _elementGuid;

        public ProzNotiz() { }

        /// <summary>
        /// The check is by reference. The new Id, or 0 for null, is passed through NotizId, whose
        /// mismatch branch is skipped because _notiz already holds the new object.
        /// </summary>
        [Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual NotizBase Notiz
        {
            get { return _notiz; }
            set
            {
                if (!object.ReferenceEquals(_notiz, value))
                {
                    _notiz = value;
                    Changed = true;
                    this.NotizId = (value != null ? value.Id : 0);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Notiz"));
                }
            }
        }

        /// <summary>
        /// Guid comparison is by value, so assigning an equal Guid raises nothing and leaves
        /// Changed alone.
        /// </summary>
        [Required(true)]
        public virtual Guid ProzessGuid
        {
            get { return _prozessGuid; }
            set
            {
                if (_prozessGuid != value)
                {
                    _prozessGuid = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("ProzessGuid"));
                }
            }
        }

        [Required(true)]
        public virtual Guid ElementGuid
        {
            get { return _elementGuid; }
            set
            {
                if (_elementGuid != value)
                {
                    _elementGuid = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("ElementGuid"));
                }
            }
        }

        [Browsable(false)]
        public bool NotizLoaded { get { return _notizLoaded; }set { _notizLoaded = value; } }

        private bool _notizLoaded;

        private long _notizId;

        /// <summary>
        /// Reads the loaded note's Id when a note is attached, otherwise the stored number.
        /// </summary>
        public virtual long NotizId
        {
            get
            {
                return (Notiz == null) ? _notizId : Notiz.Id;
            }
            set
            {
                if (_notizId != value)
                {
                    _notizId = value;
                    this.OnPropertyChanged("NotizId");
                    Changed = true;

                    // Dropping the note goes through the Notiz setter, which resets the id to 0,
                    // so the requested id is written back and raised a second time, and
                    // NotizLoaded is cleared.
                    if ((_notiz != null) && (_notiz.Id != value))
                    {
                        this.Notiz = null;
                        _notizLoaded = false;
                        _notizId = value;
                        this.OnPropertyChanged("NotizId");
                    }
                }
            }
        }

        /// <summary>
        /// Attaches the note and its id without setting Changed or touching NotizLoaded; the event
        /// is raised only on request.
        /// </summary>
        protected internal void SetNotiz(NotizBase value, bool raisePropertyChanged)
        {
            _notiz = value;
            if (value == null)
            {
                _notizId = 0;
            }
            else
            {
                _notizId = value.Id;
            }
            if (raisePropertyChanged)
                this.OnPropertyChanged("Notiz");
        }


        public static bool BaseObjectEquals(ProzNotiz x, ProzNotiz y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Null handling is the same as in the other BaseObjectEquals methods. The note is compared
        /// by NotizId, so two rows with distinct note instances that share an Id are equal, and any
        /// of the three names can be skipped through ignoreProperty.
        /// </summary>
        public static bool BaseObjectEquals(ProzNotiz x, ProzNotiz y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y)) return true;
            if ((x == null) || (y == null)) return false;
            if (((ignoreProperty != null) && ignoreProperty("NotizId")) || (x.NotizId == y.NotizId))
                if (((ignoreProperty != null) && ignoreProperty("ProzessGuid")) || (x.ProzessGuid == y.ProzessGuid))
                    if (((ignoreProperty != null) && ignoreProperty("ElementGuid")) || (x.ElementGuid == y.ElementGuid))
                        return true;
            return false;
        }
    }
}
