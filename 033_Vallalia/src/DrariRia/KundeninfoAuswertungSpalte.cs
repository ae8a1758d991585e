/*
 * Holds one column of a KundeninfoAuswertung by linking a KundeninfoAuswertung and a
 * KundeninfoWert, both marked required, along with a sum-display flag and a sort position. Each
 * link is stored twice, as an object field and as a long id. The setters keep the two in step:
 * setting an object writes its Id, and setting a different id drops the object. The public setters
 * raise PropertyChanged and set Changed only when the value really changes, while SetAuswertung
 * and SetWert assign without marking the column changed. BaseObjectEquals compares ids and plain
 * values rather than the linked objects.
 */
using System;
using System.ComponentModel;

using Vallalia;
using Vallalia.Core;
using Vallalia.ComponentModel;

namespace DrariRia
{
    [Serializable]
    public class KundeninfoAuswertungSpalte : BaseObject
    {
   
        #region Properties
	
        private KundeninfoAuswertung _auswertung;
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual KundeninfoAuswertung Auswertung
        {
            get { return _auswertung; }
            set 
            {
                // The field is assigned before AuswertungId. That way the id setter finds a linked
                // object whose Id matches and keeps the new reference instead of unlinking it.
                // Null maps to id 0.
                if(_auswertung != value)
                {
                    _auswertung = value;
                    Changed = true;
                    this.AuswertungId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Auswertung"));
                }
            }
        }

        private KundeninfoWert _wert;
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual KundeninfoWert Wert
        {
            get { return _wert; }
            set 
            {
                // As with Auswertung, the field is set first so that the WertId setter keeps the
                // new link.
                if(_wert != value)
                {
                    _wert = value;
                    Changed = true;
                    this.WertId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Wert"));
                }
            }
        }

        private bool _summenanzeige;
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool Summenanzeige
        {
            get { return _summenanzeige; }
            set 
            {
                if(_summenanzeige != value)
                {
                    _summenanzeige = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Summenanzeige"));
                }
            }
        }


        private int _sortindex;
        [Required(true)]
        [DisplayFormat("0.")]
        public virtual int Sortindex
        {
            get { return _sortindex; }
            set 
            {
                if(_sortindex != value)
                {
                    _sortindex = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Sortindex"));
                }
            }
        }


   
        private bool _auswertungLoaded;
        [Browsable(false)]
        public bool AuswertungLoaded
        {
            get { return _auswertungLoaded; }
            set { _auswertungLoaded = value; }
        }
        
        private long _auswertungId;
        public virtual long AuswertungId
        {
            // While an object is linked, its Id takes precedence over the stored field, so a
            // change of that object's Id shows here without touching _auswertungId.
            get { return (Auswertung == null ? _auswertungId : Auswertung.Id); }
            set
            {
                if (_auswertungId == value) return;
                _auswertungId = value;
                OnPropertyChanged("AuswertungId");
                Changed = true;
                // Setting an id that differs from the linked object's Id drops the object.
                // Example: the linked Id is 5 and the new value is 7. Clearing Auswertung runs its
                // setter, which resets the id to 0. The lines after it therefore write 7 back,
                // mark the reference as not loaded and notify again.
                if (_auswertung != null && _auswertung.Id != value)
                { // unlink object
                    Auswertung = null;
                    _auswertungLoaded = false;
                    _auswertungId = value;
                    OnPropertyChanged("AuswertungId");
                }
            }
        }
        /// <summary>
        /// Links or clears the reference and its id without setting Changed and without touching
        /// AuswertungLoaded. It raises only the "Auswertung" notification, and only when asked to.
        /// </summary>
        protected internal void SetAuswertung(KundeninfoAuswertung value, bool raisePropertyChanged)
        {
            _auswertung = value;
            if (value == null) _auswertungId = 0;
            else _auswertungId = value.Id;
            if (raisePropertyChanged) OnPropertyChanged("Auswertung");
        }
        
        
        
        private bool _wertLoaded;
        [Browsable(false)]
        public bool WertLoaded
        {
            get { return _wertLoaded; }
            set { _wertLoaded = value; }
        }
        
        private long _wertId;
        public virtual long WertId
        {
            get { return (Wert == null ? _wertId : Wert.Id); }
            set
            {
                if (_wertId == value) return;
                _wertId = value;
                OnPropertyChanged("WertId");
                Changed = true;
                // This is the same unlink as for AuswertungId: clearing Wert resets the id to 0,
                // which is why value is stored again afterwards.
                if (_wert != null && _wert.Id != value)
                { // unlink object
                    Wert = null;
                    _wertLoaded = false;
                    _wertId = value;
                    OnPropertyChanged("WertId");
                }
            }
        }
        /// <summary>
        /// Silent counterpart of the Wert setter; Changed and WertLoaded stay as they are.
        /// </summary>
        protected internal void SetWert(KundeninfoWert value, bool raisePropertyChanged)
        {
            _wert = value;
            if (value == null) _wertId = 0;
            else _wertId = value.Id;
            if (raisePropertyChanged) OnPropertyChanged("Wert");
        }
			
        #endregion Properties


        public KundeninfoAuswertungSpalte()
        {
        }

   
        #region Methods

        /// <summary>
        /// Passes no ignore predicate, so AuswertungId, WertId, Summenanzeige and Sortindex must
        /// all match.
        /// </summary>
        public static bool BaseObjectEquals(KundeninfoAuswertungSpalte x, KundeninfoAuswertungSpalte y)
        {
            System.Predicate<string> predicate = null;
            return KundeninfoAuswertungSpalte.BaseObjectEquals(x, y, true, predicate);
        }

        /// <summary>
        /// The same instance or two nulls count as equal, and exactly one null counts as unequal.
        /// Otherwise each property is compared unless ignoreProperty returns true for its name, and
        /// the chain stops at the first mismatch. Ids are read through their getters, so a linked
        /// object's Id is what gets compared.
        /// </summary>
        public static bool BaseObjectEquals(KundeninfoAuswertungSpalte x, KundeninfoAuswertungSpalte y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            return ((ignoreProperty != null && ignoreProperty("AuswertungId")) || x.AuswertungId == y.AuswertungId)
                && ((ignoreProperty != null && ignoreProperty("WertId")) || x.WertId == y.WertId)
                && ((ignoreProperty != null && ignoreProperty("Summenanzeige")) || x.Summenanzeige == y.Summenanzeige)
                && ((ignoreProperty != null && ignoreProperty("Sortindex")) || x.Sortindex == y.Sortindex);
        }


        /// <summary>
        /// Plain value outside change tracking: setting it neither marks the column Changed nor
        /// raises a notification, and BaseObjectEquals does not compare it.
        /// </summary>
        private long hauptgruppeId = 0;
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long HauptgruppeId
        {
            get { return hauptgruppeId; }
            set { hauptgruppeId = value; }
        }


        #endregion Methods
    }
}
