/*
 * Links one Gliederung position to up to four header/footer objects and keeps each link as both an
 * object reference and a numeric Id. Each of the five links has a backing field, an Id field, a
 * Loaded flag, a public object property, a public Id property and a protected internal Set method,
 * all built on the same pattern. Setting an object property marks the instance Changed, copies the
 * object's Id (0 for null) into the Id property and raises change notifications. Setting only an
 * Id drops a loaded object whose Id no longer matches. BaseObjectEquals compares two instances by
 * their five Id values alone.
 */
using DrariRia;
using System;

namespace Vallalia.Rechnungswesen
{
    [Serializable()]
    public class GliederungHeaderFooter : BaseObject
    {
        /// <summary>
        /// Loaded object for the required link; while it is non-null, PositionId reads its Id
        /// instead of _positionId.
        /// </summary>
        private GliederungPosBase _position;
        
        /// <summary>
        /// The four optional links below follow the same scheme as Position: reference field, Id
        /// field, Loaded flag and Set method.
        /// </summary>
        private HeaderFooterBase _firstPageHeader;
        
        private HeaderFooterBase _pageHeader;
        
        private HeaderFooterBase _firstPageFooter;
        
        private HeaderFooterBase _pageFooter;
        
        
		/// <summary>
		/// All references start null and every Id starts at 0, so two fresh instances compare equal
		/// in BaseObjectEquals.
		/// </summary>
		public GliederungHeaderFooter()
		{
		}


        /// <summary>
        /// Position is the only link marked required and given a Cascade action; the header and
        /// footer links use SetNull instead.
        /// </summary>
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        [Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual GliederungPosBase Position
        {
            get
            {
                return _position;
            }
            set
            {
                // The field is stored before PositionId is assigned, so the PositionId setter sees
                // _position.Id equal to the new Id and skips its clearing branch. As a result the
                // PositionId notification fires before the Position one, and null maps to Id 0.
                if ((_position != value))
                {
                    _position = value;
                    Changed = true;
                    this.PositionId = ((value == null) 
                                   ? 0
                                   : value.Id);
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Position"));

                }
            }
        }

        /// <summary>
        /// Compares all five Ids with no property skipped, passing true for the flag argument.
        /// </summary>
        public static bool BaseObjectEquals(GliederungHeaderFooter x, GliederungHeaderFooter y)
        {
            return GliederungHeaderFooter.BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Setter works like Position's: store, set Changed, sync FirstPageHeaderId (0 for null),
        /// then notify.
        /// </summary>
        [Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual HeaderFooterBase FirstPageHeader
        {
            get
            {
                return _firstPageHeader;
            }
            set
            {
                if ((_firstPageHeader != value))
                {
                    _firstPageHeader = value;
                    Changed = true;
                    this.FirstPageHeaderId = ((value == null) 
                                   ? 0
                                   : value.Id);
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FirstPageHeader"));

                }
            }
        }
        
        /// <summary>
        /// Same store, Changed, Id sync and notify sequence as the other reference setters.
        /// </summary>
        [Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual HeaderFooterBase PageHeader
        {
            get
            {
                return _pageHeader;
            }
            set
            {
                if ((_pageHeader != value))
                {
                    _pageHeader = value;
                    Changed = true;
                    this.PageHeaderId = ((value == null) 
                                   ? 0
                                   : value.Id);
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PageHeader"));

                }
            }
        }
        
        /// <summary>
        /// Same pattern again; clearing it sets FirstPageFooterId to 0 through the Id setter.
        /// </summary>
        [Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual HeaderFooterBase FirstPageFooter
        {
            get
            {
                return _firstPageFooter;
            }
            set
            {
                if ((_firstPageFooter != value))
                {
                    _firstPageFooter = value;
                    Changed = true;
                    this.FirstPageFooterId = ((value == null) 
                                   ? 0
                                   : value.Id);
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("FirstPageFooter"));

                }
            }
        }
        
        /// <summary>
        /// Same pattern; its Id setter is the one that can clear this reference when a different Id
        /// arrives.
        /// </summary>
        [Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual HeaderFooterBase PageFooter
        {
            get
            {
                return _pageFooter;
            }
            set
            {
                if ((_pageFooter != value))
                {
                    _pageFooter = value;
                    Changed = true;
                    this.PageFooterId = ((value == null) 
                                   ? 0
                                   : value.Id);
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PageFooter"));

                }
            }
        }

        /// <summary>
        /// This class never sets the flag to true; the PositionId setter only resets it to false
        /// when it drops a mismatching loaded object.
        /// </summary>
        private bool _positionLoaded = false;

        /// <summary>
        /// Holds the foreign-key value while no object is loaded, so a position can be referenced
        /// by Id alone.
        /// </summary>
        private long _positionId = 0;

        [System.ComponentModel.Browsable(false)]
        public bool PositionLoaded
        {
            get
            {
                return this._positionLoaded;
            }
            set
            {
                this._positionLoaded = value;
            }
        }

        /// <summary>
        /// The getter prefers the loaded object's current Id over the stored field, so a later
        /// change to that object's Id shows here without touching _positionId.
        /// </summary>
        public virtual long PositionId
        {
            get
            {
                return ((this.Position == null) 
                            ? this._positionId
                            : this.Position.Id);
            }
            set
            {
                // The early return compares against the field, not the getter, so it can differ
                // from what PositionId currently reads when an object is loaded.
                if ((this._positionId == value))
                {
                    return;
                }
                this._positionId = value;
                this.OnPropertyChanged("PositionId");
                this.Changed = true;
                // Example: _position has Id 5 and PositionId is set to 7. Then _positionId becomes
                // 7. Position = null runs PositionId = 0, which zeroes the field and notifies. The
                // lines below then restore 7, leaving Position null, PositionLoaded false and
                // PositionId 7.
                if (((this._position != null) 
                            && (this._position.Id != value)))
                {
                    this.Position = null;
                    this._positionLoaded = false;
                    // The restore is required because clearing Position went back through this
                    // setter and left _positionId at 0. The repeated notification reports the
                    // restored value.
                    this._positionId = value;
                    this.OnPropertyChanged("PositionId");
                }
            }
        }

        /// <summary>
        /// Attaches or clears the reference with no equality check, without setting Changed and
        /// without touching PositionLoaded. The Id field follows the object, and the optional
        /// notification names only Position, never PositionId.
        /// </summary>
        protected internal void SetPosition(GliederungPosBase value, bool raisePropertyChanged)
        {
            this._position = value;
            if ((value == null))
            {
                this._positionId = 0;
            }
            else
            {
                this._positionId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("Position");
            }
        }

        /// <summary>
        /// Not set to true in this class; FirstPageHeaderId resets it when it drops a mismatching
        /// object.
        /// </summary>
        private bool _firstPageHeaderLoaded = false;

        /// <summary>
        /// Keeps the first-page header Id while no object is loaded; 0 means none.
        /// </summary>
        private long _firstPageHeaderId = 0;

        [System.ComponentModel.Browsable(false)]
        public bool FirstPageHeaderLoaded
        {
            get
            {
                return this._firstPageHeaderLoaded;
            }
            set
            {
                this._firstPageHeaderLoaded = value;
            }
        }

        /// <summary>
        /// Reads the loaded object's Id when present, otherwise the stored field, like PositionId.
        /// </summary>
        public virtual long FirstPageHeaderId
        {
            get
            {
                return ((this.FirstPageHeader == null) 
                            ? this._firstPageHeaderId
                            : this.FirstPageHeader.Id);
            }
            set
            {
                if ((this._firstPageHeaderId == value))
                {
                    return;
                }
                this._firstPageHeaderId = value;
                this.OnPropertyChanged("FirstPageHeaderId");
                this.Changed = true;
                // Same clearing sequence as PositionId. FirstPageHeader = null briefly zeroes the
                // Id, and the next lines restore it.
                if (((this._firstPageHeader != null) 
                            && (this._firstPageHeader.Id != value)))
                {
                    this.FirstPageHeader = null;
                    this._firstPageHeaderLoaded = false;
                    this._firstPageHeaderId = value;
                    this.OnPropertyChanged("FirstPageHeaderId");
                }
            }
        }

        /// <summary>
        /// Attaches without marking Changed or touching FirstPageHeaderLoaded; it notifies only for
        /// FirstPageHeader, and only when asked.
        /// </summary>
        protected internal void SetFirstPageHeader(HeaderFooterBase value, bool raisePropertyChanged)
        {
            this._firstPageHeader = value;
            if ((value == null))
            {
                this._firstPageHeaderId = 0;
            }
            else
            {
                this._firstPageHeaderId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("FirstPageHeader");
            }
        }

        private bool _pageHeaderLoaded = false;

        /// <summary>
        /// Keeps the page header Id while no object is loaded; 0 means none.
        /// </summary>
        private long _pageHeaderId = 0;

        [System.ComponentModel.Browsable(false)]
        public bool PageHeaderLoaded
        {
            get
            {
                return this._pageHeaderLoaded;
            }
            set
            {
                this._pageHeaderLoaded = value;
            }
        }

        public virtual long PageHeaderId
        {
            get
            {
                return ((this.PageHeader == null) 
                            ? this._pageHeaderId
                            : this.PageHeader.Id);
            }
            set
            {
                if ((this._pageHeaderId == value))
                {
                    return;
                }
                this._pageHeaderId = value;
                this.OnPropertyChanged("PageHeaderId");
                this.Changed = true;
                // A loaded PageHeader with another Id is dropped; the Id passes through 0 during
                // the nested setter call before being restored.
                if (((this._pageHeader != null) 
                            && (this._pageHeader.Id != value)))
                {
                    this.PageHeader = null;
                    this._pageHeaderLoaded = false;
                    this._pageHeaderId = value;
                    this.OnPropertyChanged("PageHeaderId");
                }
            }
        }

        /// <summary>
        /// Silent attach for PageHeader: no Changed, no Loaded change, no equality check.
        /// </summary>
        protected internal void SetPageHeader(HeaderFooterBase value, bool raisePropertyChanged)
        {
            this._pageHeader = value;
            if ((value == null))
            {
                this._pageHeaderId = 0;
            }
            else
            {
                this._pageHeaderId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("PageHeader");
            }
        }

        private bool _firstPageFooterLoaded = false;

        /// <summary>
        /// Keeps the first-page footer Id while no object is loaded; 0 means none.
        /// </summary>
        private long _firstPageFooterId = 0;

        [System.ComponentModel.Browsable(false)]
        public bool FirstPageFooterLoaded
        {
            get
            {
                return this._firstPageFooterLoaded;
            }
            set
            {
                this._firstPageFooterLoaded = value;
            }
        }

        public virtual long FirstPageFooterId
        {
            get
            {
                return ((this.FirstPageFooter == null) 
                            ? this._firstPageFooterId
                            : this.FirstPageFooter.Id);
            }
            set
            {
                if ((this._firstPageFooterId == value))
                {
                    return;
                }
                this._firstPageFooterId = value;
                this.OnPropertyChanged("FirstPageFooterId");
                this.Changed = true;
                // Same drop-and-restore sequence as the other Id setters, applied to
                // FirstPageFooter.
                if (((this._firstPageFooter != null) 
                            && (this._firstPageFooter.Id != value)))
                {
                    this.FirstPageFooter = null;
                    this._firstPageFooterLoaded = false;
                    this._firstPageFooterId = value;
                    this.OnPropertyChanged("FirstPageFooterId");
                }
            }
        }

        /// <summary>
        /// Silent attach for FirstPageFooter, mirroring the other Set methods.
        /// </summary>
        protected internal void SetFirstPageFooter(HeaderFooterBase value, bool raisePropertyChanged)
        {
            this._firstPageFooter = value;
            if ((value == null))
            {
                this._firstPageFooterId = 0;
            }
            else
            {
                this._firstPageFooterId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("FirstPageFooter");
            }
        }

        private bool _pageFooterLoaded = false;

        /// <summary>
        /// Keeps the page footer Id while no object is loaded; 0 means none.
        /// </summary>
        private long _pageFooterId = 0;

        [System.ComponentModel.Browsable(false)]
        public bool PageFooterLoaded
        {
            get
            {
                return this._pageFooterLoaded;
            }
            set
            {
                this._pageFooterLoaded = value;
            }
        }

        public virtual long PageFooterId
        {
            get
            {
                return ((this.PageFooter == null) 
                            ? this._pageFooterId
                            : this.PageFooter.Id);
            }
            set
            {
                if ((this._pageFooterId == value))
                {
                    return;
                }
                this._pageFooterId = value;
                this.OnPropertyChanged("PageFooterId");
                this.Changed = true;
                // Same drop-and-restore sequence, applied to PageFooter.
                if (((this._pageFooter != null) 
                            && (this._pageFooter.Id != value)))
                {
                    this.PageFooter = null;
                    this._pageFooterLoaded = false;
                    this._pageFooterId = value;
                    this.OnPropertyChanged("PageFooterId");
                }
            }
        }

        /// <summary>
        /// Silent attach for PageFooter; the Id becomes 0 for null.
        /// </summary>
        protected internal void SetPageFooter(HeaderFooterBase value, bool raisePropertyChanged)
        {
            this._pageFooter = value;
            if ((value == null))
            {
                this._pageFooterId = 0;
            }
            else
            {
                this._pageFooterId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("PageFooter");
            }
        }
        
        /// <summary>
        /// Equality over the five Id properties only. Loaded flags, Changed and the loaded objects'
        /// other data play no part. ignoreProperty receives an Id property name and skips that
        /// comparison when it returns true.
        /// </summary>
        public static bool BaseObjectEquals(
            GliederungHeaderFooter x, GliederungHeaderFooter y, 
            bool treatNullAndEmptyArrayAsEqual, 
            Predicate<string> ignoreProperty = null)
        {
            // Covers the case where both arguments are null, as well as x == y otherwise holding.
            // If exactly one argument is null, the next check returns false.
            if (x == y)
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }
            // Each nested level passes when its name is ignored or the getters match, so a loaded
            // object's Id counts over the stored field. Example: if all Ids match except
            // PageHeaderId (3 versus 4) and the predicate returns true for "PageHeaderId", the
            // result is true.
            if ((ignoreProperty != null && ignoreProperty("PositionId")) || x.PositionId == y.PositionId)
            {
                if ((ignoreProperty != null && ignoreProperty("FirstPageHeaderId")) || x.FirstPageHeaderId == y.FirstPageHeaderId)
                {
                    if ((ignoreProperty != null && ignoreProperty("PageHeaderId")) || x.PageHeaderId == y.PageHeaderId)
                    {
                        if ((ignoreProperty != null && ignoreProperty("FirstPageFooterId")) || x.FirstPageFooterId == y.FirstPageFooterId)
                        {
                            if ((ignoreProperty != null && ignoreProperty("PageFooterId")) || x.PageFooterId == y.PageFooterId)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            // Reached as soon as any compared Id pair differs.
            return false;
        }
    }
}
