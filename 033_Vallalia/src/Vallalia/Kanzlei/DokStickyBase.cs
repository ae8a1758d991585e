/*
 * Links one DokBase document to a second DokBase that serves as its sticky note. Each side is held
 * twice: as a loaded object and as a long id. The object setters write the new Id through the id
 * setters. The id setters drop a loaded object whose Id no longer matches, which lets the id
 * getters prefer the object's Id whenever an object is loaded. SetDokument and SetSticky assign
 * both forms without setting Changed. BaseObjectEquals compares two links only by their two ids.
 */
using Vallalia.ComponentModel;
using System;
using System.ComponentModel;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Zuordnung Klebezettel zu Dokument&lt;br/&gt;&lt;br/&gt;Business Object: DokSticky&lt;br/&gt;Tabelle: HD_DOK_STICKY&lt;br/&gt;ID-Feld: HD_DOK_STICKY_ID
    /// </summary>
    [Serializable()]
    public class DokStickyBase : Vallalia.BaseObject
    {
        #region Private Properties

        /// <summary>
        /// Loaded referenced objects; when one is non-null, its Id takes precedence over
        /// _dokumentId or _stickyId in the id getters.
        /// </summary>
        private DokBase _dokument;
        private DokBase _sticky;
        #endregion

        #region Konstruktoren


        public DokStickyBase()
        {

        }

        #endregion



        #region Properties

        #region Dokument
        /// <summary>
        /// Dokument&lt;br/&gt;&lt;br/&gt;Relationship Name: DokBase
        /// </summary>
        [FullDisplayName("Dokument mit einem Klebezettel")]
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual DokBase Dokument
        {
            get
            {
                return _dokument;
            }
            set
            {
                // Reference comparison: assigning the same instance again does nothing, even if
                // its Id has changed since it was first assigned.
                if (_dokument != value)
                {
                    _dokument = value;
                    Changed = true;
                    // _dokument already holds value here, so the DokumentId setter's reset branch
                    // cannot fire. It only syncs the stored id, using 0 for null, and raises
                    // DokumentId before Dokument is raised.
                    DokumentId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Dokument"));
                }
            }
        }
        #endregion

        #region Sticky
        /// <summary>
        /// Sticky&lt;br/&gt;&lt;br/&gt;Relationship Name: DokBase
        /// </summary>
        [FullDisplayName("Klebezettel")]
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [OnReferrerDeleted(DeleteReferredAction.Cascade)]
        [DefaultValue(null)]
        public virtual DokBase Sticky
        {
            get
            {
                return _sticky;
            }
            set
            {
                if (_sticky != value)
                {
                    _sticky = value;
                    Changed = true;
                    StickyId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Sticky"));
                }
            }
        }
        #endregion

        /// <summary>
        /// Nothing in this class sets this flag to true; the DokumentId setter only clears it when
        /// it drops a mismatching object.
        /// </summary>
        private bool _dokumentLoaded;







        [Browsable(false)]
        public bool DokumentLoaded
        {
            get
            {
                return _dokumentLoaded;
            }
            set
            {
                _dokumentLoaded = value;
            }
        }
        private long _dokumentId;



        public virtual long DokumentId
        {
            get
            {
                // A loaded object wins over the stored field, so an object whose Id changes after
                // assignment is reported here even while _dokumentId still holds the old number.
                if (_dokument != null)
                {
                    return _dokument.Id;
                }




                return _dokumentId;
            }
            set
            {
                if (_dokumentId != value)
                {
                    _dokumentId = value;
                    OnPropertyChanged("DokumentId");
                    Changed = true;
                    // Example: with a loaded object of Id 5, setting 7 first stores 7. Dokument =
                    // null then re-enters this setter with 0 and zeroes the field. The following
                    // steps clear the loaded flag, write 7 back and raise DokumentId once more.
                    if (_dokument != null && _dokument.Id != value)
                    {
                        Dokument = null;
                        _dokumentLoaded = false;
                        _dokumentId = value;
                        OnPropertyChanged("DokumentId");
                    }
                }
            }
        }


        /// <summary>
        /// Assigns object and id unconditionally, without setting Changed and without touching
        /// DokumentLoaded. It raises only Dokument, never DokumentId, and only when
        /// raisePropertyChanged is true.
        /// </summary>
        protected internal void SetDokument(DokBase value, bool raisePropertyChanged)
        {
            _dokument = value;
            if (value == null)
            {
                _dokumentId = 0;
            }
            else
            {
                _dokumentId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Dokument");
            }
        }



        private bool _stickyLoaded;



        [Browsable(false)]
        public bool StickyLoaded
        {
            get
            {
                return _stickyLoaded;
            }
            set
            {
                _stickyLoaded = value;
            }
        }
        private long _stickyId;



        /// <summary>
        /// Same scheme as DokumentId: a loaded Sticky supplies the Id, and setting a different id
        /// drops it, then restores the new value after the nested reset to 0.
        /// </summary>
        public virtual long StickyId
        {
            get
            {
                if (_sticky != null)
                {
                    return _sticky.Id;
                }




                return _stickyId;
            }
            set
            {
                if (_stickyId != value)
                {
                    _stickyId = value;
                    OnPropertyChanged("StickyId");
                    Changed = true;
                    if (_sticky != null && _sticky.Id != value)
                    {
                        Sticky = null;
                        _stickyLoaded = false;
                        _stickyId = value;
                        OnPropertyChanged("StickyId");
                    }
                }
            }
        }


        /// <summary>
        /// Sticky counterpart of SetDokument, with the same omissions of Changed and of a StickyId
        /// notification.
        /// </summary>
        protected internal void SetSticky(DokBase value, bool raisePropertyChanged)
        {
            _sticky = value;
            if (value == null)
            {
                _stickyId = 0;
            }
            else
            {
                _stickyId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Sticky");
            }
        }
        #endregion
        #region BaseObject Members

        public static bool BaseObjectEquals(DokStickyBase x, DokStickyBase y)
        {
            return BaseObjectEquals(x, y, true, null);
        }
        /// <summary>
        /// Reference-equal arguments, two nulls included, are equal; a single null is not.
        /// Otherwise only the two ids are compared, read through their getters, so loaded objects
        /// count only by their Id. A predicate returning true for "StickyId" makes links that share
        /// just the document equal.
        /// </summary>
        public static bool BaseObjectEquals(DokStickyBase x, DokStickyBase y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }
            if (!(ignoreProperty != null && ignoreProperty("DokumentId")))
            {
                if (x.DokumentId != y.DokumentId) { return false; }

            }

            if (!(ignoreProperty != null && ignoreProperty("StickyId")))
            {
                if (x.StickyId != y.StickyId) { return false; }

            }


            return true;
        }
        #endregion




    }
}
