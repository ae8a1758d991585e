/*
 * Stores one value for a custom function attached to a Prozess, a process position and a task
 * position. The value sits in whichever of four typed fields applies: decimal, text, yes/no or
 * date. Each of the four references is held twice, as a loaded object and as a long id, and the
 * setters keep each pair in step. Assigning an object writes its Id (0 for null). Assigning a
 * different id drops a loaded object whose Id no longer matches and clears its Loaded flag. The
 * Set* methods attach an object without setting Changed, and BaseObjectEquals compares rows by ids
 * and values rather than by object identity.
 */
using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
    [Serializable]
    public class ProzCustomFunktionZuord : BaseObject
    {
        /// <summary>
        /// Reference fields, each paired with an id field and a Loaded flag further down. Normally
        /// only the property setters or the Set* methods write them.
        /// </summary>
        private Prozess _prozess;
        private ProzPositionBase _prozessPosition;
        private ProzAufgabenPos _aufgabenposition;
        private ProzCustomFunktionen _funktion;
        private decimal _wert;
        private string _text;
        private bool _jaNein;
        private DateTime _datum;

        public ProzCustomFunktionZuord() { }

        /// <summary>
        /// The check is by reference, so a different instance with the same Id still counts as a
        /// change and sets Changed. The id is written through ProzessId, which raises its own event
        /// only when the number differs. Because _prozess already holds the new object at that
        /// point, the mismatch branch in ProzessId is not taken.
        /// </summary>
        [Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Prozess Prozess
        {
            get { return _prozess; }
            set
            {
                if (!object.ReferenceEquals(_prozess, value))
                {
                    _prozess = value;
                    Changed = true;
                    this.ProzessId = (value != null ? value.Id : 0);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Prozess"));
                }
            }
        }

        /// <summary>
        /// Same object-and-id pattern as Prozess, here for ProzessPosition and ProzessPositionId.
        /// </summary>
        [Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual ProzPositionBase ProzessPosition
        {
            get { return _prozessPosition; }
            set
            {
                if (!object.ReferenceEquals(_prozessPosition, value))
                {
                    _prozessPosition = value;
                    Changed = true;
                    this.ProzessPositionId = (value != null ? value.Id : 0);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("ProzessPosition"));
                }
            }
        }

        /// <summary>
        /// Same object-and-id pattern as Prozess, here for Aufgabenposition and AufgabenpositionId.
        /// </summary>
        [Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual ProzAufgabenPos Aufgabenposition
        {
            get { return _aufgabenposition; }
            set
            {
                if (!object.ReferenceEquals(_aufgabenposition, value))
                {
                    _aufgabenposition = value;
                    Changed = true;
                    this.AufgabenpositionId = (value != null ? value.Id : 0);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Aufgabenposition"));
                }
            }
        }

        /// <summary>
        /// Same object-and-id pattern as Prozess, here for Funktion and FunktionId.
        /// </summary>
        [Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual ProzCustomFunktionen Funktion
        {
            get { return _funktion; }
            set
            {
                if (!object.ReferenceEquals(_funktion, value))
                {
                    _funktion = value;
                    Changed = true;
                    this.FunktionId = (value != null ? value.Id : 0);
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Funktion"));
                }
            }
        }

        /// <summary>
        /// Compared by decimal value, so 1.0 and 1.00 count as equal and raise nothing. The display
        /// format shows eight decimal places.
        /// </summary>
        [DisplayFormat("0.00000000")]
        public virtual decimal Wert
        {
            get { return _wert; }
            set
            {
                if (_wert != value)
                {
                    _wert = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Wert"));
                }
            }
        }

        /// <summary>
        /// String != compares content, so assigning an equal string held in another instance does
        /// not set Changed.
        /// </summary>
        public virtual string Text
        {
            get { return _text; }
            set
            {
                if (_text != value)
                {
                    _text = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Text"));
                }
            }
        }

        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool JaNein
        {
            get { return _jaNein; }
            set
            {
                if (_jaNein != value)
                {
                    _jaNein = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("JaNein"));
                }
            }
        }

        /// <summary>
        /// Only the date is displayed, but the comparison uses the full DateTime, so a change in
        /// the time part alone still sets Changed.
        /// </summary>
        [TypeConverter(typeof(DateConverter)), DisplayFormat("dd.MM.yyyy")]
        public virtual DateTime Datum
        {
            get { return _datum; }
            set
            {
                if (_datum != value)
                {
                    _datum = value;
                    Changed = true;
                    this.OnPropertyChanged(new PropertyChangedEventArgs("Datum"));
                }
            }
        }
        /// <summary>
        /// A plain flag with no change event. The ProzessId setter resets it to false when it drops
        /// a mismatching object.
        /// </summary>
        [Browsable(false)]
        public bool ProzessLoaded { get { return _prozessLoaded; }set { _prozessLoaded = value; } }

        private bool _prozessLoaded;

        private long _prozessId;

        /// <summary>
        /// The getter prefers the loaded object's Id and reads the stored number only while no
        /// object is attached.
        /// </summary>
        public virtual long ProzessId
        {
            get
            {
                return (Prozess == null) ? _prozessId : Prozess.Id;
            }
            set
            {
                if (_prozessId != value)
                {
                    _prozessId = value;
                    this.OnPropertyChanged("ProzessId");
                    Changed = true;

                    // Clearing Prozess goes through its setter, which writes ProzessId = 0, so the
                    // requested id has to be stored again afterwards. For example, with a loaded
                    // Prozess of Id 5 and a new value of 7, the id goes to 7, then to 0 while the
                    // object is dropped, then back to 7. ProzessId is raised three times and
                    // Prozess once.
                    if ((_prozess != null) && (_prozess.Id != value))
                    {
                        this.Prozess = null;
                        _prozessLoaded = false;
                        _prozessId = value;
                        this.OnPropertyChanged("ProzessId");
                    }
                }
            }
        }

        /// <summary>
        /// Writes the object and its id directly, skipping Changed, the mismatch logic and the
        /// ProzessLoaded flag. The event fires only on request, which suits loading code that must
        /// not mark the row dirty.
        /// </summary>
        protected internal void SetProzess(Prozess value, bool raisePropertyChanged)
        {
            _prozess = value;
            if (value == null)
            {
                _prozessId = 0;
            }
            else
            {
                _prozessId = value.Id;
            }
            if (raisePropertyChanged)
                this.OnPropertyChanged("Prozess");
        }

        /// <summary>
        /// Loaded flag, id property and Set method for ProzessPosition, working exactly as
        /// described for Prozess.
        /// </summary>
        [Browsable(false)]
        public bool ProzessPositionLoaded { get { return _prozessPositionLoaded; }set { _prozessPositionLoaded = value; } }

        private bool _prozessPositionLoaded;

        private long _prozessPositionId;

        public virtual long ProzessPositionId
        {
            get
            {
                return (ProzessPosition == null) ? _prozessPositionId : ProzessPosition.Id;
            }
            set
            {
                if (_prozessPositionId != value)
                {
                    _prozessPositionId = value;
                    this.OnPropertyChanged("ProzessPositionId");
                    Changed = true;

                    // As with Prozess, clearing the object resets the id to 0, so the line after
                    // it restores the requested value.
                    if ((_prozessPosition != null) && (_prozessPosition.Id != value))
                    {
                        this.ProzessPosition = null;
                        _prozessPositionLoaded = false;
                        _prozessPositionId = value;
                        this.OnPropertyChanged("ProzessPositionId");
                    }
                }
            }
        }

        protected internal void SetProzessPosition(ProzPositionBase value, bool raisePropertyChanged)
        {
            _prozessPosition = value;
            if (value == null)
            {
                _prozessPositionId = 0;
            }
            else
            {
                _prozessPositionId = value.Id;
            }
            if (raisePropertyChanged)
                this.OnPropertyChanged("ProzessPosition");
        }

        /// <summary>
        /// Loaded flag, id property and Set method for Aufgabenposition, working exactly as
        /// described for Prozess.
        /// </summary>
        [Browsable(false)]
        public bool AufgabenpositionLoaded { get { return _aufgabenpositionLoaded; }set { _aufgabenpositionLoaded = value; } }

        private bool _aufgabenpositionLoaded;

        private long _aufgabenpositionId;

        public virtual long AufgabenpositionId
        {
            get
            {
                return (Aufgabenposition == null) ? _aufgabenpositionId : Aufgabenposition.Id;
            }
            set
            {
                if (_aufgabenpositionId != value)
                {
                    _aufgabenpositionId = value;
                    this.OnPropertyChanged("AufgabenpositionId");
                    Changed = true;

                    if ((_aufgabenposition != null) && (_aufgabenposition.Id != value))
                    {
                        this.Aufgabenposition = null;
                        _aufgabenpositionLoaded = false;
                        _aufgabenpositionId = value;
                        this.OnPropertyChanged("AufgabenpositionId");
                    }
                }
            }
        }

        protected internal void SetAufgabenposition(ProzAufgabenPos value, bool raisePropertyChanged)
        {
            _aufgabenposition = value;
            if (value == null)
            {
                _aufgabenpositionId = 0;
            }
            else
            {
                _aufgabenpositionId = value.Id;
            }
            if (raisePropertyChanged)
                this.OnPropertyChanged("Aufgabenposition");
        }

        /// <summary>
        /// Loaded flag, id property and Set method for Funktion, working exactly as described for
        /// Prozess.
        /// </summary>
        [Browsable(false)]
        public bool FunktionLoaded { get { return _funktionLoaded;}set { _funktionLoaded = value; } }

        private bool _funktionLoaded;

        private long _funktionId;

        public virtual long FunktionId
        {
            get
            {
                return (Funktion == null) ? _funktionId : Funktion.Id;
            }
            set
            {
                if (_funktionId != value)
                {
                    _funktionId = value;
                    this.OnPropertyChanged("FunktionId");
                    Changed = true;

                    if ((_funktion != null) && (_funktion.Id != value))
                    {
                        this.Funktion = null;
                        _funktionLoaded = false;
                        _funktionId = value;
                        this.OnPropertyChanged("FunktionId");
                    }
                }
            }
        }

        protected internal void SetFunktion(ProzCustomFunktionen value, bool raisePropertyChanged)
        {
            _funktion = value;
            if (value == null)
            {
                _funktionId = 0;
            }
            else
            {
                _funktionId = value.Id;
            }
            if (raisePropertyChanged)
                this.OnPropertyChanged("Funktion");
        }


        /// <summary>
        /// Shorthand for the full comparison with treatNullAndEmptyArrayAsEqual set to true and no
        /// property skipped.
        /// </summary>
        public static bool BaseObjectEquals(ProzCustomFunktionZuord x, ProzCustomFunktionZuord y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Two references to the same row, or two nulls, are equal; a single null is not. After
        /// that, each of the eight properties must match unless ignoreProperty returns true for its
        /// name. References are compared by id, so rows pointing at distinct instances with the
        /// same Id are equal. For example, with p =&gt; p == "Text", rows that differ only in Text
        /// compare equal.
        /// </summary>
        public static bool BaseObjectEquals(ProzCustomFunktionZuord x, ProzCustomFunktionZuord y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y)) return true;
            if ((x == null) || (y == null)) return false;
            if (((ignoreProperty != null) && ignoreProperty("ProzessId")) || (x.ProzessId == y.ProzessId))
                if (((ignoreProperty != null) && ignoreProperty("ProzessPositionId")) || (x.ProzessPositionId == y.ProzessPositionId))
                    if (((ignoreProperty != null) && ignoreProperty("AufgabenpositionId")) || (x.AufgabenpositionId == y.AufgabenpositionId))
                        if (((ignoreProperty != null) && ignoreProperty("FunktionId")) || (x.FunktionId == y.FunktionId))
                            if (((ignoreProperty != null) && ignoreProperty("Wert")) || (x.Wert == y.Wert))
                                if (((ignoreProperty != null) && ignoreProperty("Text")) || (x.Text == y.Text))
                                    if (((ignoreProperty != null) && ignoreProperty("JaNein")) || (x.JaNein == y.JaNein))
                                        if (((ignoreProperty != null) && ignoreProperty("Datum")) || (x.Datum == y.Datum))
                                            return true;
            return false;
        }
    }
}
