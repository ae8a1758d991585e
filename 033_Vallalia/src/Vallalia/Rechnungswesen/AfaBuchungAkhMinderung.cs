using System;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// OR-Mapping AfaBuchungAkhMinderung
    /// </summary>
    [Serializable]
    public class AfaBuchungAkhMinderung : BaseObject
    {
        private AfaBuchung _buchungHb;
        private AfaBuchungEStG _buchungSb;
        private Decimal _betrag;
        private AfaGrundAhkAbzug _grundAhkAbzug;
        private Wirtschaftsgut _wirtschaftsgut;

        #region constructors

        /// <summary>
        /// Initializes a new instance of class <see cref="AfaBuchungAkhMinderung" />
        /// </summary>
        public AfaBuchungAkhMinderung() { }

        #endregion

        /// <summary>
        /// HB-Buchung
        ///
        /// </summary>
        [DefaultValue(null)]
        public virtual AfaBuchung BuchungHb
        {
            get { return _buchungHb; }
            set
            {
                // Identity check, as for the other references. A different instance with the same
                // Id still marks the object Changed.
                if (!ReferenceEquals(_buchungHb, value))
                {
                    // The field is assigned before BuchungHbId so the Id setter sees a matching
                    // reference and does not detach it again.
                    _buchungHb = value;
                    Changed = true;
                    // An unsaved booking whose Id is 0 yields 0 here, the same as no booking.
                    BuchungHbId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("BuchungHb"));
                }
            }
        }

        /// <summary>
        /// SB-Buchung
        ///
        /// </summary>
        [DefaultValue(null)]
        public virtual AfaBuchungEStG BuchungSb
        {
            get { return _buchungSb; }
            set
            {
                if (!ReferenceEquals(_buchungSb, value))
                {
                    _buchungSb = value;
                    Changed = true;
                    BuchungSbId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("BuchungSb"));
                }
            }
        }

        /// <summary>
        /// Betrag
        /// </summary>
        [global::Vallalia.ComponentModel.DisplayFormat("0.00")]
        public virtual Decimal Betrag
        {
            get { return _betrag; }
            set
            {
                // Decimal equality ignores scale, so 1.0 and 1.00 are equal. Changing only the
                // scale raises no event and does not set Changed.
                if (_betrag != value)
                {
                    _betrag = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Betrag"));
                }
            }
        }

        /// <summary>
        /// Grundlage der Abzugsberechnung
        ///
        /// </summary>
        public virtual AfaGrundAhkAbzug GrundAhkAbzug
        {
            get { return _grundAhkAbzug; }
            set
            {
                if (_grundAhkAbzug != value)
                {
                    _grundAhkAbzug = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("GrundAhkAbzug"));
                }
            }
        }

        /// <summary>
        /// Wirtschaftsgut
        ///
        /// </summary>
        [DefaultValue(null)]
        public virtual Wirtschaftsgut Wirtschaftsgut
        {
            get { return _wirtschaftsgut; }
            set
            {
                if (!ReferenceEquals(_wirtschaftsgut, value))
                {
                    // The same ordering rule applies: set the field first, then the Id.
                    _wirtschaftsgut = value;
                    Changed = true;
                    WirtschaftsgutId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Wirtschaftsgut"));
                }
            }
        }


        /// <summary>
        /// <see cref="AfaBuchung" />-Referenz wurde vollständig geladen
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        public bool BuchungHbLoaded { get; set; }

        /// <summary>
        /// Used only while BuchungHb is null. The getter prefers the attached object's Id.
        /// </summary>
        private Int64 _buchungHbId;

        /// <summary>
        /// Database persistent identifier of referenced <see cref="AfaBuchung" />
        /// </summary>
        public virtual Int64 BuchungHbId
        {
            get
            {
                if (BuchungHb != null)
                {
                    return BuchungHb.Id;
                }
            
                return _buchungHbId;
            }
            set
            {
                // Compares the backing field, not the getter, so an attached object's Id does not
                // short-circuit this check.
                if (_buchungHbId == value)
                {
                    // id already set, nothing to do
                    return;
                }
        
                // update db id
                _buchungHbId = value;            
                OnPropertyChanged("BuchungHbId");
                Changed = true;
        
                // The new Id is not the attached booking's Id, so the booking is detached.
                // Otherwise the getter would keep reporting the old Id.
                if (_buchungHb != null && _buchungHb.Id != value)
                {
                    // remove outdated referenced object when the new Id is not the Id of the referenced object
                    BuchungHb = null;
                    // BuchungHb = null re-enters this setter with 0, so _buchungHbId briefly
                    // becomes 0 and an extra "BuchungHbId" event fires.
                    BuchungHbLoaded = false;
            
                    // Restores the requested Id that the nested call reset to 0.
                    _buchungHbId = value;
                    OnPropertyChanged("BuchungHbId");
                }
            }
        }
        
        /// <summary>
        /// sets referenced object <see cref="AfaBuchung" />.<br/>
        /// This method is normally only used by code from within Vallalia.BusinessObjects
        /// </summary>
        protected internal void SetBuchungHb(AfaBuchung value, bool raisePropertyChanged)
        {
            // Bypasses the setter. Changed stays untouched and no Id event is raised, which suits
            // loading from storage.
            _buchungHb = value;
                
            if (value == null)
            {
                // ensure to set db id to empty when reference is cleared
                _buchungHbId = 0;
            }
            else
            {
                _buchungHbId = value.Id;
            }
        
            if (raisePropertyChanged)
            {
                OnPropertyChanged("BuchungHb");
            }
        }

        /// <summary>
        /// <see cref="AfaBuchungEStG" />-Referenz wurde vollständig geladen
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        public bool BuchungSbLoaded { get; set; }

        private Int64 _buchungSbId;

        /// <summary>
        /// Database persistent identifier of referenced <see cref="AfaBuchungEStG" />
        /// </summary>
        public virtual Int64 BuchungSbId
        {
            get
            {
                if (BuchungSb != null)
                {
                    return BuchungSb.Id;
                }
            
                return _buchungSbId;
            }
            set
            {
                if (_buchungSbId == value)
                {
                    // id already set, nothing to do
                    return;
                }
        
                // update db id
                _buchungSbId = value;            
                OnPropertyChanged("BuchungSbId");
                Changed = true;
        
                // This is the same detach-and-restore sequence as for BuchungHb. Example: attached
                // Id 3, new value 8. Events fire with 8, then 0, then "BuchungSb", then 8 again.
                if (_buchungSb != null && _buchungSb.Id != value)
                {
                    // remove outdated referenced object when the new Id is not the Id of the referenced object
                    BuchungSb = null;
                    BuchungSbLoaded = false;
            
                    // Without this line the nested BuchungSb = null would leave the Id at 0.
                    _buchungSbId = value;
                    OnPropertyChanged("BuchungSbId");
                }
            }
        }
        
        /// <summary>
        /// sets referenced object <see cref="AfaBuchungEStG" />.<br/>
        /// This method is normally only used by code from within Vallalia.BusinessObjects
        /// </summary>
        protected internal void SetBuchungSb(AfaBuchungEStG value, bool raisePropertyChanged)
        {
            // Only "BuchungSb" is raised when requested. The Id changes silently.
            _buchungSb = value;
                
            if (value == null)
            {
                // ensure to set db id to empty when reference is cleared
                _buchungSbId = 0;
            }
            else
            {
                _buchungSbId = value.Id;
            }
        
            if (raisePropertyChanged)
            {
                OnPropertyChanged("BuchungSb");
            }
        }

        /// <summary>
        /// <see cref="Wirtschaftsgut" />-Referenz wurde vollständig geladen
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        public bool WirtschaftsgutLoaded { get; set; }

        private Int64 _wirtschaftsgutId;

        /// <summary>
        /// Database persistent identifier of referenced <see cref="Wirtschaftsgut" />
        /// </summary>
        public virtual Int64 WirtschaftsgutId
        {
            get
            {
                if (Wirtschaftsgut != null)
                {
                    return Wirtschaftsgut.Id;
                }
            
                return _wirtschaftsgutId;
            }
            set
            {
                if (_wirtschaftsgutId == value)
                {
                    // id already set, nothing to do
                    return;
                }
        
                // update db id
                _wirtschaftsgutId = value;            
                OnPropertyChanged("WirtschaftsgutId");
                Changed = true;
        
                // When the asset reference no longer matches the new Id, it is dropped so the
                // getter stops returning the stale Id.
                if (_wirtschaftsgut != null && _wirtschaftsgut.Id != value)
                {
                    // remove outdated referenced object when the new Id is not the Id of the referenced object
                    Wirtschaftsgut = null;
                    WirtschaftsgutLoaded = false;
            
                    // Restores the Id that the nested Wirtschaftsgut = null reset to 0.
                    _wirtschaftsgutId = value;
                    OnPropertyChanged("WirtschaftsgutId");
                }
            }
        }
        
        /// <summary>
        /// sets referenced object <see cref="Wirtschaftsgut" />.<br/>
        /// This method is normally only used by code from within Vallalia.BusinessObjects
        /// </summary>
        protected internal void SetWirtschaftsgut(Wirtschaftsgut value, bool raisePropertyChanged)
        {
            // Not marked Changed. Intended for attaching a reference that was loaded along with
            // this record.
            _wirtschaftsgut = value;
                
            if (value == null)
            {
                // ensure to set db id to empty when reference is cleared
                _wirtschaftsgutId = 0;
            }
            else
            {
                _wirtschaftsgutId = value.Id;
            }
        
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Wirtschaftsgut");
            }
        }

        public static bool BaseObjectEquals(AfaBuchungAkhMinderung x, AfaBuchungAkhMinderung y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// References are compared by Id only, so unsaved referenced objects, which have Id 0,
        /// compare equal to no reference. Betrag is compared by decimal value, ignoring scale. A
        /// null predicate compares every property.
        /// </summary>
        public static bool BaseObjectEquals(AfaBuchungAkhMinderung x, AfaBuchungAkhMinderung y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y)) return true;

            // A single null side is never equal. Both null was already accepted as equal by the
            // identity check.
            if (x is null || y is null) return false;

            if (((ignoreProperty?.Invoke("BuchungHbId") ?? false) || x.BuchungHbId == y.BuchungHbId)
              && ((ignoreProperty?.Invoke("BuchungSbId") ?? false) || x.BuchungSbId == y.BuchungSbId)
              && ((ignoreProperty?.Invoke("Betrag") ?? false) || x.Betrag == y.Betrag)
              && ((ignoreProperty?.Invoke("GrundAhkAbzug") ?? false) || x.GrundAhkAbzug == y.GrundAhkAbzug)
              && ((ignoreProperty?.Invoke("WirtschaftsgutId") ?? false) || x.WirtschaftsgutId == y.WirtschaftsgutId))
            {
              return true;
            }
            return false;
        }
    }
}
