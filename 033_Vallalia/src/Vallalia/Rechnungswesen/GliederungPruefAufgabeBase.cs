/*
 * Keeps the data of one GliederungPruefAufgabe record on top of BaseObject: two required
 * references, to a GliederungBase and a GliederungPosDatenBase, and the plain values Aufgabe, Typ,
 * Ordnungszahl, Fettdruck and ForeColor. Each reference is held twice, as an object field and as a
 * long Id. The object setter, the Id setter and the Set method for each reference keep those two
 * in step. The setters of the data properties ignore an unchanged value; otherwise they store it,
 * set Changed and call OnPropertyChanged. BaseObjectEquals compares two instances by Ids and plain
 * values, with an optional predicate that skips named properties.
 */
namespace Vallalia.Rechnungswesen
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using Vallalia.ComponentModel;


    [Serializable()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GliederungPruefAufgabeBase: BaseObject
    {
        
        /// <summary>
        /// Object side of the Gliederung reference. It can be null while _gliederungId still holds
        /// an Id, which is why GliederungId reads the object first and falls back to the stored Id.
        /// </summary>
        private Vallalia.Rechnungswesen.GliederungBase _gliederung;
        private Vallalia.Rechnungswesen.GliederungPosDatenBase _posDaten;
        private string _aufgabe;
        private Vallalia.GliederungPruefAufgabeTyp _typ;
        private int _ordnungszahl;
        private bool _fettdruck;
        private int _foreColor;
        /// <summary>
        /// The Loaded flags are plain state with no notification. Inside this class they are only
        /// set to false, and only when an Id setter drops an object whose Id no longer matches.
        /// </summary>
        private bool _gliederungLoaded;
        private long _gliederungId;
        private bool _posDatenLoaded;
        private long _posDatenId;
        
        public GliederungPruefAufgabeBase()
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
                // Compares by reference, so a different instance with the same Id still counts as
                // a change here. The GliederungId setter then returns early because the Id has not
                // moved.
                if(((object)_gliederung != (object)value))
                {
                    // The field is assigned before GliederungId so that the Id setter sees the new
                    // object. That object's Id equals the value passed, so the Id setter's
                    // clearing branch is skipped.
                    _gliederung = value;
                    Changed = true;
                    // A null reference maps to Id 0. For example, clearing a Gliederung with Id 7
                    // moves GliederungId from 7 to 0.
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
        public virtual string Aufgabe
        {
            get
            {
                return _aufgabe;
            }
            set
            {
                // Compares strings by value, so null and an empty string count as different.
                if((_aufgabe != value))
                {
                    _aufgabe = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Aufgabe"));
                }
            }
        }
        
        
        [Required(true)]
        public virtual Vallalia.GliederungPruefAufgabeTyp Typ
        {
            get
            {
                return _typ;
            }
            set
            {
                if((_typ != value))
                {
                    _typ = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Typ"));
                }
            }
        }
        
        
        [DisplayFormat("0.")]
        public virtual int Ordnungszahl
        {
            get
            {
                return _ordnungszahl;
            }
            set
            {
                if((_ordnungszahl != value))
                {
                    _ordnungszahl = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Ordnungszahl"));
                }
            }
        }
        
        
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool Fettdruck
        {
            get
            {
                return _fettdruck;
            }
            set
            {
                if((_fettdruck != value))
                {
                    _fettdruck = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Fettdruck"));
                }
            }
        }
        
        
        [DisplayFormat("0.")]
        public virtual int ForeColor
        {
            get
            {
                return _foreColor;
            }
            set
            {
                if((_foreColor != value))
                {
                    _foreColor = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ForeColor"));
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
        
        /// <summary>
        /// Prefers the loaded object's Id and uses the stored Id only when no object is set. With
        /// Gliederung.Id 7 it returns 7; with no object and _gliederungId 12 it returns 12.
        /// </summary>
        public virtual long GliederungId
        {
            get
            {
                return Gliederung?.Id ?? _gliederungId;
            }
            set
            {
                // Compares with the stored field, not the getter, so a loaded object's Id plays no
                // part in this early exit.
                if (_gliederungId == value)
                {
					return;
				}
                _gliederungId = value;
                OnPropertyChanged("GliederungId");
                Changed = true;
                        // An Id that differs from the loaded object's Id drops the object. Trace
                        // with loaded Id 5 and value 9: the field becomes 9, then Gliederung =
                        // null runs the object setter, which sets GliederungId to 0 and notifies.
                        // On return the Loaded flag is cleared, the field is put back to 9, and
                        // GliederungId is notified again.
                        if (_gliederung != null)
                        {
                		    if (_gliederung.Id != value)
                		    {
                                Gliederung = null;
                                _gliederungLoaded = false;
                                // Restores the requested Id, which the nested Gliederung = null
                                // call had reset to 0.
                                _gliederungId = value;
                                OnPropertyChanged("GliederungId");
                            }
                		}
                        
            }
        }
        
        
        /// <summary>
        /// Assigns the reference and its Id directly, without setting Changed and without going
        /// through the GliederungId setter. The Gliederung notification is raised only when asked
        /// for, and the Loaded flag is left unchanged.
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
                        // Applies the same clearing rule as GliederungId: a loaded PosDaten with a
                        // different Id is dropped, and _posDatenId is restored after the nested
                        // setter zeroed it.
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
        /// Works like SetGliederung: it sets no Changed flag, bypasses the Id setter and raises the
        /// PosDaten notification only on request.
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
        
        
        /// <summary>
        /// Passes true and no ignore predicate, so every listed property is compared.
        /// </summary>
        public static bool BaseObjectEquals(GliederungPruefAufgabeBase x, GliederungPruefAufgabeBase y)
        {
            return BaseObjectEquals(x, y, true);
        }
        
        /// <summary>
        /// Checks GliederungId, PosDatenId, Aufgabe, Typ, Ordnungszahl, Fettdruck and ForeColor in
        /// that order and returns false at the first difference. The Id getters are used, so a
        /// loaded object's Id counts. The referenced objects and the Loaded flags are not compared.
        /// </summary>
        public static bool BaseObjectEquals(GliederungPruefAufgabeBase x, GliederungPruefAufgabeBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same instance, or two nulls, counts as equal.
            if((object)x == (object)y)
            {
                return true;
            }
            
            if (x == null || y == null)
            {
                return false;
            }
            // A property is skipped when ignoreProperty returns true for its name, and a null
            // predicate skips nothing. The predicate is only called until the first differing
            // property.
            if ((ignoreProperty?.Invoke("GliederungId") ?? false) || x.GliederungId == y.GliederungId)
            {
                if ((ignoreProperty?.Invoke("PosDatenId") ?? false) || x.PosDatenId == y.PosDatenId)
                {
                    if ((ignoreProperty?.Invoke("Aufgabe") ?? false) || x.Aufgabe == y.Aufgabe)
                    {
                        if ((ignoreProperty?.Invoke("Typ") ?? false) || x.Typ == y.Typ)
                        {
                            if ((ignoreProperty?.Invoke("Ordnungszahl") ?? false) || x.Ordnungszahl == y.Ordnungszahl)
                            { 
                                if ((ignoreProperty?.Invoke("Fettdruck") ?? false) || x.Fettdruck == y.Fettdruck)
                                {
                                    if ((ignoreProperty?.Invoke("ForeColor") ?? false) || x.ForeColor == y.ForeColor)
                                    {
                                        return true;
                                    }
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
