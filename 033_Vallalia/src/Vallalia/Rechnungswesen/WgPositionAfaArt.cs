/*
 * Pairs a WgPosition with an AfaArt and an archive flag on a change-tracked BaseObject whose
 * setters set Changed and raise PropertyChanged only when the value differs. Each reference has a
 * stored id kept in step with it: the reference setter writes the id, the id getter prefers a
 * loaded reference, and the id setter drops a loaded reference whose Id disagrees. SetWgPosition
 * and SetAfaArt load references without marking the object changed, and BaseObjectEquals compares
 * ids and the flag, not the referenced objects.
 */
namespace Vallalia.Rechnungswesen
{
    using System;
    using System.ComponentModel;
    using Vallalia.ComponentModel;

    [Serializable]
    public class WgPositionAfaArt : BaseObject
    {
        private WgPosition             _wgPosition;
        private AfaArt                 _afaArt;
        private bool                   _isArchiv;

        public WgPositionAfaArt() { }

        #region Properties

        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual WgPosition WgPosition
        {
            get
            {
                return _wgPosition;
            }
            set
            {
                // Compares by identity, so a different instance with the same Id still counts as a
                // change; the id sync then returns early in WgPositionId because the id is
                // unchanged.
                if(!Object.ReferenceEquals(_wgPosition, value))
                {
                    _wgPosition = value;
                    Changed = true;
                    WgPositionId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("WgPosition"));
                }
            }
        }

        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual AfaArt AfaArt
        {
            get
            {
                return _afaArt;
            }
            set
            {
                if(!Object.ReferenceEquals(_afaArt, value))
                {
                    _afaArt = value;
                    Changed = true;
                    AfaArtId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("AfaArt"));
                }
            }
        }

        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool IsArchiv
        {
            get
            {
                return _isArchiv;
            }
            set
            {
                if(_isArchiv != value)
                {
                    _isArchiv = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsArchiv"));
                }
            }
        }

        [Browsable(false)]
        public bool WgPositionLoaded { get; set; }

        private long _wgPositionId;
        public virtual long WgPositionId
        {
            get
            {
                // A loaded reference wins over the stored id, so the result follows that object's
                // Id even if it changed after assignment.
                if (WgPosition != null)
                    return WgPosition.Id;
                return _wgPositionId;
            }
            set
            {
                if (_wgPositionId == value)
                    return;
                _wgPositionId = value;
                OnPropertyChanged("WgPositionId");

                Changed = true;
                // Example: WgPosition has Id 5 and 7 is assigned. The id becomes 7, then clearing
                // WgPosition runs its setter, which writes id 0 back through this property, so the
                // id must be set to 7 again and announced again, leaving no reference, id 7 and
                // WgPositionLoaded false.
                if (_wgPosition != null)
                {
                    if (_wgPosition.Id != value)
                    {
                        WgPosition = null;
                        WgPositionLoaded = false;
                        _wgPositionId = value;
                        OnPropertyChanged("WgPositionId");
                    }
                }
            }
        }
        /// <summary>
        /// Assigns reference and id directly, skipping Changed and the WgPositionId setter, so no
        /// id event fires and WgPositionLoaded is left as it is; the WgPosition event is raised
        /// only on request.
        /// </summary>
        protected internal void SetWgPosition(WgPosition value, bool raisePropertyChanged)
        {
            _wgPosition = value;

            if (value == null) _wgPositionId = 0;
            else _wgPositionId = value.Id;

            if (raisePropertyChanged)
                OnPropertyChanged("WgPosition");
        }

        [Browsable(false)]
        public bool AfaArtLoaded { get; set; }

        private long _afaArtId;
        /// <summary>
        /// Same scheme as WgPositionId: a value that differs from a loaded AfaArt's Id clears
        /// AfaArt, resets AfaArtLoaded and restores the id that the nested clear set to 0.
        /// </summary>
        public virtual long AfaArtId
        {
            get
            {
                if (AfaArt != null)
                    return AfaArt.Id;
                return _afaArtId;
            }
            set
            {
                if (_afaArtId == value)
                    return;
                _afaArtId = value;
                OnPropertyChanged("AfaArtId");

                Changed = true;
                if (_afaArt != null)
                {
                    if (_afaArt.Id != value)
                    {
                        AfaArt = null;
                        AfaArtLoaded = false;
                        _afaArtId = value;
                        OnPropertyChanged("AfaArtId");
                    }
                }
            }
        }
        protected internal void SetAfaArt(AfaArt value, bool raisePropertyChanged)
        {
            _afaArt = value;

            if (value == null) _afaArtId = 0;
            else _afaArtId = value.Id;

            if (raisePropertyChanged)
                OnPropertyChanged("AfaArt");
        }

        #endregion


        /// <summary>Static equality method.</summary>
        public static bool BaseObjectEquals(WgPositionAfaArt x, WgPositionAfaArt y)
            => BaseObjectEquals(x, y, true, null);

        /// <summary>Static equality method.</summary>
        public static bool BaseObjectEquals(WgPositionAfaArt x, WgPositionAfaArt y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if(Object.ReferenceEquals(x, y))
                return true;

            if((x == null) || (y == null))
                return false;

            // Each test passes when the predicate names the property as ignored or the values
            // match, and any failure falls through to false; ids are read through the getters, so
            // an object holding only an id equals one whose loaded reference has that Id.
            if (((ignoreProperty != null && ignoreProperty("WgPositionId")) || x.WgPositionId == y.WgPositionId))
            {
                if (((ignoreProperty != null && ignoreProperty("AfaArtId")) || x.AfaArtId == y.AfaArtId))
                {
                    if (((ignoreProperty != null && ignoreProperty("IsArchiv")) || x.IsArchiv == y.IsArchiv))

                        return true;
                }
            }

            return false;
        }
    }
}
