/*
 * Holds one text row tied to a GliederungBase and a GliederungPosDatenBase, with an RF value of
 * type Rechtsformen, a CultureName and a Gliederungstext. Each reference exists as an object and
 * as a long Id. Assigning the object writes the Id through its setter, and assigning a mismatching
 * Id drops the object. Data setters skip unchanged values and otherwise set Changed and call
 * OnPropertyChanged. BaseObjectEquals matches two rows field by field and stops at the first
 * difference.
 */
namespace Vallalia.Rechnungswesen
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using Vallalia.ComponentModel;


    [Serializable()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GliederungRfMultiLing: BaseObject
    {
        
        /// <summary>
        /// The object fields may stay null while the matching Id fields hold a value. In that state
        /// the Id getters return the stored Id.
        /// </summary>
        private Vallalia.Rechnungswesen.GliederungBase _gliederung;
        private Vallalia.Rechnungswesen.GliederungPosDatenBase _posDaten;
        private Vallalia.Rechtsformen _rF;
        private string _cultureName;
        private string _gliederungstext;
        private bool _gliederungLoaded;
        private long _gliederungId;
        private bool _posDatenLoaded;
        private long _posDatenId;
        
        public GliederungRfMultiLing()
        {
        }
        
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.GliederungBase Gliederung
        {
            get
            {
                return _gliederung;
            }
            set
            {
                // Reference check, so swapping in another instance with the same Id sets Changed
                // and raises Gliederung, while GliederungId stays quiet.
                if(((object)_gliederung != (object)value))
                {
                    // The field is set first; the GliederungId setter then compares the new
                    // object's Id with the value it gets, finds them equal, and keeps the object.
                    _gliederung = value;
                    Changed = true;
                    // A null object yields Id 0, so clearing the reference also clears the stored
                    // Id.
                    GliederungId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Gliederung"));
                }
            }
        }
        
        
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [System.ComponentModel.DefaultValue(null)]
        public virtual Vallalia.Rechnungswesen.GliederungPosDatenBase PosDaten
        {
            get
            {
                return _posDaten;
            }
            set
            {
                if(((object)_posDaten != (object)value))
                {
                    _posDaten = value;
                    Changed = true;
                    PosDatenId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("PosDaten"));
                }
            }
        }
        
        
        [Required(true)]
        public virtual Vallalia.Rechtsformen RF
        {
            get
            {
                return _rF;
            }
            set
            {
                // Uses the != operator of Rechtsformen; only a value for which it reports a
                // difference sets Changed and notifies.
                if((_rF != value))
                {
                    _rF = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("RF"));
                }
            }
        }
        
        
        public virtual string CultureName
        {
            get
            {
                return _cultureName;
            }
            set
            {
                // CultureName and Gliederungstext are compared with string ==, which is
                // case-sensitive, so changing only the case still counts as a change.
                if((_cultureName != value))
                {
                    _cultureName = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("CultureName"));
                }
            }
        }
        
        
        public virtual string Gliederungstext
        {
            get
            {
                return _gliederungstext;
            }
            set
            {
                if((_gliederungstext != value))
                {
                    _gliederungstext = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Gliederungstext"));
                }
            }
        }
        
        
        [Browsable(false)]
        public bool GliederungLoaded
        { 
            get 
            { 
                return _gliederungLoaded; 
            } 
            set 
            { 
                _gliederungLoaded = value; 
            }
        }
        
        public virtual long GliederungId
        {
            get
            {
                // Reads the object's Id when one is set and otherwise the stored Id. A loaded
                // Gliederung with Id 3 gives 3 even if _gliederungId were different.
                return Gliederung?.Id ?? _gliederungId;
            }
            set
            {
                if (_gliederungId == value)
                {
					return;
				}
                _gliederungId = value;
                OnPropertyChanged("GliederungId");
                Changed = true;
                        // When the new Id differs from the loaded object's Id, the object is
                        // dropped through the Gliederung setter. That setter zeroes the Id on the
                        // way, so the field is set again below.
                        if (_gliederung != null)
                        {
                		    if (_gliederung.Id != value)
                		    {
                                Gliederung = null;
                                _gliederungLoaded = false;
                                // Writes the requested value back over the 0 left by the nested
                                // Gliederung = null. Without this line the row would lose its Id.
                                _gliederungId = value;
                                OnPropertyChanged("GliederungId");
                            }
                		}
                        
            }
        }
        
        
        /// <summary>
        /// Fills reference and Id together without touching Changed. Either notification is raised
        /// only when raisePropertyChanged is true, and GliederungLoaded is not changed.
        /// </summary>
        protected internal void SetGliederung(Vallalia.Rechnungswesen.GliederungBase value, bool raisePropertyChanged)
        {
            _gliederung = value;
            if ((value == null))
            {
                _gliederungId = 0;
            }
            else
            {
                _gliederungId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Gliederung");
            }
        }
        
        
        
        [Browsable(false)]
        public bool PosDatenLoaded
        { 
            get 
            { 
                return _posDatenLoaded; 
            } 
            set 
            { 
                _posDatenLoaded = value; 
            }
        }
        
        public virtual long PosDatenId
        {
            get
            {
                return PosDaten?.Id ?? _posDatenId;
            }
            set
            {
                if (_posDatenId == value)
                {
					return;
				}
                _posDatenId = value;
                OnPropertyChanged("PosDatenId");
                Changed = true;
                        // Mirrors the GliederungId rule for PosDaten: a mismatching loaded object
                        // is dropped, _posDatenLoaded is cleared, and the Id is restored.
                        if (_posDaten != null)
                        {
                		    if (_posDaten.Id != value)
                		    {
                                PosDaten = null;
                                _posDatenLoaded = false;
                                _posDatenId = value;
                                OnPropertyChanged("PosDatenId");
                            }
                		}
                        
            }
        }
        
        
        /// <summary>
        /// Direct assignment for PosDaten; a null value sets the stored Id to 0.
        /// </summary>
        protected internal void SetPosDaten(Vallalia.Rechnungswesen.GliederungPosDatenBase value, bool raisePropertyChanged)
        {
            _posDaten = value;
            if ((value == null))
            {
                _posDatenId = 0;
            }
            else
            {
                _posDatenId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("PosDaten");
            }
        }
        
        
        public static bool BaseObjectEquals(GliederungRfMultiLing x, GliederungRfMultiLing y)
        {
            return BaseObjectEquals(x, y, true);
        }
        
        /// <summary>
        /// Order of checks is GliederungId, PosDatenId, RF, CultureName and Gliederungstext. Any
        /// mismatch not skipped by ignoreProperty gives false, and the Loaded flags are never
        /// compared.
        /// </summary>
        public static bool BaseObjectEquals(GliederungRfMultiLing x, GliederungRfMultiLing y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if((object)x == (object)y)
            {
                return true;
            }
            
            if (x == null || y == null)
            {
                return false;
            }
            // A null ignoreProperty makes every check run. A predicate returning true for a name
            // makes that property count as equal.
            if ((ignoreProperty?.Invoke("GliederungId") ?? false) || x.GliederungId == y.GliederungId)
            {
                if ((ignoreProperty?.Invoke("PosDatenId") ?? false) || x.PosDatenId == y.PosDatenId)
                {
                    if ((ignoreProperty?.Invoke("RF") ?? false) || x.RF == y.RF)
                    {
                        if ((ignoreProperty?.Invoke("CultureName") ?? false) || x.CultureName == y.CultureName)
                        {
                            if ((ignoreProperty?.Invoke("Gliederungstext") ?? false) || x.Gliederungstext == y.Gliederungstext)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            
            return false;
        }
    }
}
