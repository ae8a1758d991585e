/*
 * Links an Objekt to a Kautionstyp value and two ints, with change tracking. Each setter ignores
 * an unchanged value; otherwise it stores the value, sets Changed and raises PropertyChanged. The
 * Objekt reference and ObjektId are kept in step: the ObjektId setter clears a loaded Objekt whose
 * Id no longer matches, and SetObjekt assigns both quietly. BaseObjectEquals compares Art,
 * ObjektId, Konto and Mandantennummer.
 */
using System;
using System.ComponentModel;
using Vallalia.Framework;
using Vallalia.ComponentModel;
using Vallalia.Utility;
using vallalia;

namespace Vallalia.Hausverwaltung
{
    #region Class Definition

    [Serializable]
    public class Kautionsart:BaseObject
    {
        #region Member Definition

        private Kautionstyp _art;
        private Objekt _objekt;
        private int _konto;
        private int _mandantennummer;

        #endregion



        #region Constructor

        /// <summary>
        /// All fields start at their defaults: null Art and Objekt references where applicable,
        /// zero ints and id, and the loaded flag false.
        /// </summary>
        public Kautionsart() : base() { }

        #endregion



        #region Public Properties
        
        public virtual Kautionstyp Art
        {
            get
            {
                return _art;
            }
            set
            {
                if (_art != value)
                {
                    _art = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "Art" ) );
                }
            }
        }
        
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Objekt Objekt
        {
            get
            {
                return _objekt;
            }
            set
            {
                if (_objekt != value)
                {
                    // Assigned before ObjektId so that setter sees a matching Id and keeps the
                    // reference instead of clearing it.
                    _objekt = value;
                    Changed = true;

                    // Null maps to 0. If the id is already stored, the ObjektId setter returns
                    // early and only the Objekt event fires.
                    ObjektId = value != null ? value.Id : 0;

                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "Objekt" ) );
                }
            }
        }
        
        [DisplayFormat("0.")]        
        public virtual int Konto
        {
            get
            {
                return _konto;
            }
            set
            {
                if (_konto != value)
                {
                    _konto = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "Konto" ) );
                }
            }
        }
        
        [DisplayFormat("0.")]        
        public virtual int Mandantennummer
        {
            get
            {
                return _mandantennummer;
            }
            set
            {
                if (_mandantennummer != value)
                {
                    _mandantennummer = value;
                    Changed = true;

                    
                    this.OnPropertyChanged( new System.ComponentModel.PropertyChangedEventArgs(  "Mandantennummer" ) );
                }
            }
        }

        #endregion



        #region Methods

        /// <summary>
        /// Cleared only by the ObjektId reset path below; nothing in this class sets it to true.
        /// </summary>
        private bool _objektLoaded = false;
        [Browsable(false)]
        public bool ObjektLoaded
        {
            get { return _objektLoaded; }
            set { _objektLoaded = value; }
        }
        
        #region Foreign Key Loading



        private long _objektId;
        public virtual long ObjektId
        {
            // Prefers the loaded object's Id over the stored field.
            get { return Objekt == null ? _objektId : Objekt.Id; }
            set
            {
                // Do not rase any events in foreign key scenario if nothing has changed.
                if (_objektId == value)
                    return;
                
                _objektId = value;
                this.OnPropertyChanged("ObjektId");
                this.Changed = true;
                
                // Example: with a loaded Objekt of Id 3, setting 8 nulls the reference, and that
                // call briefly resets the field to 0.
                if (_objekt != null && _objekt.Id != value)
                {
                    Objekt = null; // For some references need this to produce correct PropertyChanged eventargs.
                    _objektLoaded = false;
                    
                    // Restores the requested id after that reset, so ObjektId ends at 8 with no
                    // reference.
                    _objektId = value;
                    this.OnPropertyChanged("ObjektId");
                }
            }
        }
        
        /// <summary>
        /// Sets both fields without touching Changed or the loaded flag; it raises Objekt only when
        /// asked.
        /// </summary>
        protected internal void SetObjekt(Objekt value, bool raisePropertyChanged)
        {
            _objekt = value;
            if (value == null) {
                _objektId = 0;
            } else {
                _objektId = value.Id;
            }
            if (raisePropertyChanged) {
                OnPropertyChanged("Objekt");
            }
        }
        
        #endregion



        public static bool BaseObjectEquals(Kautionsart x, Kautionsart y)
        {
            return BaseObjectEquals(x, y, true);
        }

        public static bool BaseObjectEquals(Kautionsart x, Kautionsart y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y))
                return true;



            if (x == null || y == null)
                return false;



            // Compares the id rather than the reference. Any non-ignored mismatch falls through to
            // return false.
            if ((ignoreProperty != null && ignoreProperty("Art")) || x.Art == y.Art)
            if ((ignoreProperty != null && ignoreProperty("ObjektId")) || x.ObjektId == y.ObjektId)
            if ((ignoreProperty != null && ignoreProperty("Konto")) || x.Konto == y.Konto)
                if ((ignoreProperty != null && ignoreProperty("Mandantennummer")) || x.Mandantennummer == y.Mandantennummer)

                    
                    return true;           
            

            return false;

        }

        #endregion
    }
    #endregion
}
