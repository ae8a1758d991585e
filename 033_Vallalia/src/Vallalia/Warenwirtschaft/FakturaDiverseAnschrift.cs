/*
 * Links an invoice base to an address, keeping each reference both as a loaded object and as a
 * numeric id. Assigning an object updates its id through the id property. Assigning a different id
 * drops the loaded object and clears its Loaded flag. The Set methods assign object and id without
 * marking the object changed. BaseObjectEquals compares the two ids only.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Warenwirtschaft
{
    [Serializable]
    [DisplayName("Rechnungsanschrift")]
    public class FakturaDiverseAnschrift: BaseObject
	{
        #region CIForth
        /// <summary>
        /// Loaded references; each is mirrored by an id field further down.
        /// </summary>
        private FakturaRechnungsBase _rechnungsBase;
        private Stammdaten.Anschrift _anschrift;

        public FakturaDiverseAnschrift () : base() {}


        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual FakturaRechnungsBase RechnungsBase 
        { 
            get 
            {
                return _rechnungsBase; 
            } 
            set 
            { 
                // Casting to object forces a reference comparison, bypassing any overloaded
                // equality operator.
                if (((object)_rechnungsBase) != ((object)value)) 
                {
                    _rechnungsBase = value; 
                    Changed = true;
                    // Goes through the id setter. Because _rechnungsBase already holds value, the
                    // id check there finds no mismatch and keeps the object.
                    this.RechnungsBaseId = ((value != null) ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("RechnungsBase"));
                }
            } 
        }

        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
        [DefaultValue(null)]
        public virtual Stammdaten.Anschrift Anschrift
        {
            get
            {
                return _anschrift;
            }
            set
            {
                if (((object)_anschrift) != ((object)value))
                {
                    _anschrift = value;
                    Changed = true;
                    this.AnschriftId = ((value != null) ? value.Id : 0);
                    OnPropertyChanged(new PropertyChangedEventArgs("Anschrift"));
                }
            }
        }


        private bool _rechnungsBaseLoaded;        private long _rechnungsBaseId;
        [Browsable(false)]
        public bool RechnungsBaseLoaded
        {
            get { return _rechnungsBaseLoaded; }
            set { _rechnungsBaseLoaded = value; }
        }
        public virtual long RechnungsBaseId
        {
            get
            {
                // A loaded object's Id takes precedence over the stored id.
                return ((RechnungsBase != null) ? RechnungsBase.Id : _rechnungsBaseId);
            }
            set
            {
                if (_rechnungsBaseId == value)
                    return;

                _rechnungsBaseId = value;
                OnPropertyChanged("RechnungsBaseId");
                Changed = true;
                // Example: with a loaded object of Id 5, setting 7 stores 7. Setting RechnungsBase
                // to null then runs its setter, which pushes RechnungsBaseId to 0. The following
                // lines restore 7 and mark the reference unloaded.
                if (_rechnungsBase != null && _rechnungsBase.Id != value)
                {
                    RechnungsBase = null;
                    _rechnungsBaseLoaded = false;
                    _rechnungsBaseId = value;
                    OnPropertyChanged("RechnungsBaseId");
                }
            }
        }
        /// <summary>
        /// Assigns object and id together without setting Changed or the Loaded flag. A null value
        /// stores id 0.
        /// </summary>
        protected internal void SetRechnungsBase(FakturaRechnungsBase value, bool raisePropertyChanged)
        {
            _rechnungsBase = value;
            if (value == null)
                _rechnungsBaseId = 0;
            else
                _rechnungsBaseId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("RechnungsBase");
        }

        private bool _anschriftLoaded;        private long _anschriftId;
        [Browsable(false)]
        public bool AnschriftLoaded
        {
            get { return _anschriftLoaded; }
            set { _anschriftLoaded = value; }
        }
        public virtual long AnschriftId
        {
            get
            {
                return ((Anschrift != null) ? Anschrift.Id : _anschriftId);
            }
            set
            {
                if (_anschriftId == value)
                    return;

                _anschriftId = value;
                OnPropertyChanged("AnschriftId");
                Changed = true;
                // Same mismatch handling as RechnungsBaseId: nulling Anschrift resets the id to 0,
                // so the requested id is written back afterwards.
                if (_anschrift != null && _anschrift.Id != value)
                {
                    Anschrift = null;
                    _anschriftLoaded = false;
                    _anschriftId = value;
                    OnPropertyChanged("AnschriftId");
                }
            }
        }
        /// <summary>
        /// Like SetRechnungsBase: no Changed flag, and a null value means id 0.
        /// </summary>
        protected internal void SetAnschrift(Stammdaten.Anschrift value, bool raisePropertyChanged)
        {
            _anschrift = value;
            if (value == null)
                _anschriftId = 0;
            else
                _anschriftId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("Anschrift");
        }

        public static bool BaseObjectEquals(FakturaDiverseAnschrift x, FakturaDiverseAnschrift y)
        { return BaseObjectEquals(x, y, true, null); }
        public static bool BaseObjectEquals(FakturaDiverseAnschrift x, FakturaDiverseAnschrift y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same instance, including both null, is equal. A single null is not.
            if (((object)x) == ((object)y))
                return true;
            else if (x == null || y == null)
                return false;
            else
                return
                    ((ignoreProperty != null && ignoreProperty("RechnungsBaseId")) || x.RechnungsBaseId == y.RechnungsBaseId) &&
                    ((ignoreProperty != null && ignoreProperty("AnschriftId")) || x.AnschriftId == y.AnschriftId);
        }
        #endregion
    }
}
