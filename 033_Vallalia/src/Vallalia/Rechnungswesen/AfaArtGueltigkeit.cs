/*
 * Represents one validity entry with a date range, two optional references to calculation objects
 * and archive data, all change-tracked like the other records. Each reference is held twice, as a
 * loaded object and as a numeric Id, and the setters keep the two consistent. Assigning an object
 * copies its Id (0 for null), and assigning a different Id drops a loaded object whose Id no
 * longer matches. SetBerechnungEStG and SetBerechnungHGB set object and Id without marking the
 * entry changed, and BaseObjectEquals compares the Ids rather than the objects.
 */
namespace Vallalia.Rechnungswesen
{
    using System;
    using System.ComponentModel;
    using Vallalia.ComponentModel;
    
    [Serializable]
    [ArchivStammsatz()]
    public class AfaArtGueltigkeit : BaseObject
    {
        
        private System.DateTime _afaArtGueltigVon;
        
        private System.DateTime _afaArtGueltigBis;
        
        /// <summary>
        /// Loaded reference. It can be null while _berechnungEStGId still holds a nonzero Id; then
        /// the Id getter falls back to that stored value.
        /// </summary>
        private AfaBerechnungEStG _berechnungEStG;
        
        private AfaBerechnungHGB _berechnungHGB;
        
        private System.Guid _gueltigkeitGuid;
        
        private bool _isArchiv;
        /// <summary>
        /// Plain flag; the Id setter resets it to false when it drops a reference whose Id no
        /// longer matches.
        /// </summary>
        private bool _berechnungEStGLoaded;
        private long _berechnungEStGId;
        private bool _berechnungHGBLoaded;
        private long _berechnungHGBId;

        public AfaArtGueltigkeit()
        {
        }
        
        /// <summary>
        /// Stored as a full DateTime. The dd.MM.yyyy format only affects display, so time parts
        /// still count in setter and equality comparisons.
        /// </summary>
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual System.DateTime AfaArtGueltigVon
        {
            get
            {
                return this._afaArtGueltigVon;
            }
            set
            {
                if ((this._afaArtGueltigVon != value))
                {
                    this._afaArtGueltigVon = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("AfaArtGueltigVon"));
                }
            }
        }
        
        [TypeConverter(typeof(DateConverter))]
        [DisplayFormat("dd.MM.yyyy")]
        public virtual System.DateTime AfaArtGueltigBis
        {
            get
            {
                return this._afaArtGueltigBis;
            }
            set
            {
                if ((this._afaArtGueltigBis != value))
                {
                    this._afaArtGueltigBis = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("AfaArtGueltigBis"));
                }
            }
        }
        
        [DefaultValue(null)]

        public virtual AfaBerechnungEStG BerechnungEStG
        {
            get
            {
                return this._berechnungEStG;
            }
            set
            {
                // Casting to object forces a reference comparison, so a different instance with
                // equal data still counts as a change, and any == overload on the type is
                // bypassed.
                if (((object)this._berechnungEStG != (object)value))
                {
                    this._berechnungEStG = value;
                    this.Changed = true;
                    // The field is assigned before this call, so the Id setter sees the new object
                    // and keeps it. Example: stored Id 3, new object with Id 7. The Id setter
                    // stores 7, raises BerechnungEStGId, and leaves the field alone because its Id
                    // equals 7.
                    this.BerechnungEStGId = (value != null ? value.Id : 0);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("BerechnungEStG"));
                }
            }
        }
        
        [DefaultValue(null)]

        public virtual AfaBerechnungHGB BerechnungHGB
        {
            get
            {
                return this._berechnungHGB;
            }
            set
            {
                if (((object)this._berechnungHGB != (object)value))
                {
                    this._berechnungHGB = value;
                    this.Changed = true;
                    this.BerechnungHGBId = (value != null ? value.Id : 0);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("BerechnungHGB"));
                }
            }
        }
        
        public virtual System.Guid GueltigkeitGuid
        {
            get
            {
                return this._gueltigkeitGuid;
            }
            set
            {
                if ((this._gueltigkeitGuid != value))
                {
                    this._gueltigkeitGuid = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("GueltigkeitGuid"));
                }
            }
        }
        
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool IsArchiv
        {
            get
            {
                return this._isArchiv;
            }
            set
            {
                if ((this._isArchiv != value))
                {
                    this._isArchiv = value;
                    this.Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("IsArchiv"));
                }
            }
        }

        [Browsable(false)]
        public bool BerechnungEStGLoaded
        {
            get { return this._berechnungEStGLoaded; }
            set { this._berechnungEStGLoaded = value; }
        }
        
        public virtual long BerechnungEStGId
        {
            get
            {
                // Prefers the loaded object's Id. Only when no object is held does it return the
                // stored Id, which can name a record that is not loaded.
                return (this.BerechnungEStG?.Id ?? this._berechnungEStGId);
            }
            set
            {
                // An unchanged Id returns early, without setting Changed or raising events.
                if ((this._berechnungEStGId == value))
                {
                    return;
                }
                this._berechnungEStGId = value;
                this.OnPropertyChanged("BerechnungEStGId");
                this.Changed = true;
                // A loaded object with a different Id is dropped. Example: object Id 5, value 9.
                // The stored Id becomes 9, then BerechnungEStG = null runs its setter, which sets
                // the Id to 0 through this property. The next lines restore 9, so listeners see
                // BerechnungEStGId change to 9, 0 and 9, plus one BerechnungEStG event.
                if (((this._berechnungEStG != null) 
                            && (this._berechnungEStG.Id != value)))
                {
                    this.BerechnungEStG = null;
                    this._berechnungEStGLoaded = false;
                    // Needed because clearing the reference just reset the stored Id to 0; without
                    // this line the new Id would be lost.
                    this._berechnungEStGId = value;
                    this.OnPropertyChanged("BerechnungEStGId");
                }
            }
        }

        /// <summary>
        /// Assigns object and Id together (Id 0 for null) without setting Changed or touching the
        /// loaded flag. It raises only the BerechnungEStG event, and only when raisePropertyChanged
        /// is true.
        /// </summary>
        protected internal void SetBerechnungEStG(AfaBerechnungEStG value, bool raisePropertyChanged)
        {
            this._berechnungEStG = value;
            if ((value == null))
            {
                this._berechnungEStGId = 0;
            }
            else
            {
                this._berechnungEStGId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("BerechnungEStG");
            }
        }

        [Browsable(false)]
        public bool BerechnungHGBLoaded
        {
            get { return this._berechnungHGBLoaded; }
            set { this._berechnungHGBLoaded = value; }
        }
        
        /// <summary>
        /// Same fallback, early return and clearing logic as BerechnungEStGId, applied to the HGB
        /// reference; the reassignment after clearing again restores the Id that the null
        /// assignment reset to 0.
        /// </summary>
        public virtual long BerechnungHGBId
        {
            get
            {
                return (this.BerechnungHGB?.Id ?? this._berechnungHGBId);
            }
            set
            {
                if ((this._berechnungHGBId == value))
                {
                    return;
                }
                this._berechnungHGBId = value;
                this.OnPropertyChanged("BerechnungHGBId");
                this.Changed = true;
                if (((this._berechnungHGB != null) 
                            && (this._berechnungHGB.Id != value)))
                {
                    this.BerechnungHGB = null;
                    this._berechnungHGBLoaded = false;
                    this._berechnungHGBId = value;
                    this.OnPropertyChanged("BerechnungHGBId");
                }
            }
        }
        
        /// <summary>
        /// HGB counterpart of SetBerechnungEStG: object and Id are set together, Changed stays as
        /// it was, and the event is optional.
        /// </summary>
        protected internal void SetBerechnungHGB(AfaBerechnungHGB value, bool raisePropertyChanged)
        {
            this._berechnungHGB = value;
            if ((value == null))
            {
                this._berechnungHGBId = 0;
            }
            else
            {
                this._berechnungHGBId = value.Id;
            }
            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("BerechnungHGB");
            }
        }

        public static bool BaseObjectEquals(AfaArtGueltigkeit x, AfaArtGueltigkeit y)
        {
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Compares both dates, both reference Ids, the Guid and the archive flag. Because it reads
        /// the Id getters, an entry holding a loaded object and one holding only the same Id
        /// compare equal. The reference objects and the loaded flags are not compared, and
        /// ignoreProperty can exclude any of the six names.
        /// </summary>
        public static bool BaseObjectEquals(AfaArtGueltigkeit x, AfaArtGueltigkeit y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            if ((ignoreProperty != null && ignoreProperty("AfaArtGueltigVon")) || x.AfaArtGueltigVon == y.AfaArtGueltigVon)
            {
                if ((ignoreProperty != null && ignoreProperty("AfaArtGueltigBis")) || x.AfaArtGueltigBis == y.AfaArtGueltigBis)
                {
                    if ((ignoreProperty != null && ignoreProperty("BerechnungEStGId")) || x.BerechnungEStGId == y.BerechnungEStGId)
                    {
                        if ((ignoreProperty != null && ignoreProperty("BerechnungHGBId")) || x.BerechnungHGBId == y.BerechnungHGBId)
                        {
                            if ((ignoreProperty != null && ignoreProperty("GueltigkeitGuid")) || x.GueltigkeitGuid == y.GueltigkeitGuid)
                            {
                                if ((ignoreProperty != null && ignoreProperty("IsArchiv")) || x.IsArchiv == y.IsArchiv)
                                {
                                    // Reached only when all six checks have passed or been
                                    // skipped; any mismatch falls through to false.
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }
    }
}
