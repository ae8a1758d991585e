/*
 * Stores decimal amounts and two text fields tied to one GstSolmerexBerechnung, which is held both
 * as an object reference and as its id. Each setter assigns only on change, sets Changed, and
 * raises PropertyChanged. The Berechnung setter pushes the new object's id through BerechnungId.
 * BerechnungId drops a loaded object whose Id does not match an assigned id. SetBerechnung sets
 * both without marking the record changed. BaseObjectEquals compares the id and every amount and
 * text, with optional per-property exclusion.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.Common;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Tax provisions and bonus figures that belong to one GstSolmerexBerechnung.
    /// </summary>
    [Serializable]
    public class GstSolmerexData : BaseObject
    {
        /// <summary>
        /// Loaded calculation object; may be null while _berechnungId still holds an id.
        /// </summary>
        private GstSolmerexBerechnung _berechnung;
        private decimal _rueckstellungSolmerex;
        private decimal _rueckstellungSolz;
        private decimal _rueckstellungGst;
        private decimal _rueckstellungZerlegungSumme;
        private string _rueckstellungBetriebe;
        private decimal _tantiemeGesamt;
        private string _tantiemenEmpfaenger;
        /// <summary>
        /// Plain flag without change notification; the BerechnungId setter clears it when it drops
        /// a mismatching object.
        /// </summary>
        private bool _berechnungLoaded;
        /// <summary>
        /// Backing id, returned by the getter only when no object is loaded.
        /// </summary>
        private long _berechnungId;
        
        public GstSolmerexData()            
        {
        }
        
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual GstSolmerexBerechnung Berechnung
        {
            get { return _berechnung; }
            set
            {
                // Compared by reference, so a different instance with the same Id still counts as
                // a change.
                if (!ReferenceEquals(_berechnung, value))
                {
                    _berechnung = value;
                    Changed = true;
                    // Runs the BerechnungId setter after _berechnung already holds the new object,
                    // so the ids match and the object is kept. Assigning null stores id 0.
                    BerechnungId = value?.Id ?? 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Berechnung"));
                }
            }
        }
        
        [DisplayFormat("0.")]
        public virtual decimal RueckstellungSolmerex
        {
            get { return _rueckstellungSolmerex; }
            set
            {
                // Decimal != compares numeric value, so 1.0m and 1.00m are equal. Switching
                // between them raises no event and keeps the stored scale.
                if (_rueckstellungSolmerex != value)       
                {
                    _rueckstellungSolmerex = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("RueckstellungSolmerex"));
                }
            }
        }
        
        [DisplayFormat("0.")]
        public virtual decimal RueckstellungSolz
        {
            get { return _rueckstellungSolz; }
            set
            {
                if (_rueckstellungSolz != value)       
                {
                    _rueckstellungSolz = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("RueckstellungSolz"));
                }
            }
        }
        
        [DisplayFormat("0.")]
        public virtual decimal RueckstellungGst
        {
            get { return _rueckstellungGst; }
            set
            {
                if (_rueckstellungGst != value)       
                {
                    _rueckstellungGst = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("RueckstellungGst"));
                }
            }
        }
        
        [DisplayFormat("0.")]
        public virtual decimal RueckstellungZerlegungSumme
        {
            get { return _rueckstellungZerlegungSumme; }
            set
            {
                if (_rueckstellungZerlegungSumme != value)       
                {
                    _rueckstellungZerlegungSumme = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("RueckstellungZerlegungSumme"));
                }
            }
        }
        
        /// <summary>
        /// String != is a value comparison, so an equal string raises nothing.
        /// </summary>
        public virtual string RueckstellungBetriebe
        {
            get { return _rueckstellungBetriebe; }
            set
            {
                if (_rueckstellungBetriebe != value)       
                {
                    _rueckstellungBetriebe = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("RueckstellungBetriebe"));
                }
            }
        }
        
        [DisplayFormat("0.")]
        public virtual decimal TantiemeGesamt
        {
            get { return _tantiemeGesamt; }
            set
            {
                if (_tantiemeGesamt != value)       
                {
                    _tantiemeGesamt = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("TantiemeGesamt"));
                }
            }
        }
        
        public virtual string TantiemenEmpfaenger
        {
            get { return _tantiemenEmpfaenger; }
            set
            {
                if (_tantiemenEmpfaenger != value)       
                {
                    _tantiemenEmpfaenger = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("TantiemenEmpfaenger"));
                }
            }
        }
        
        [Browsable(false)]
        public bool BerechnungLoaded
        {
            get { return _berechnungLoaded; }
            set { _berechnungLoaded = value; }
        }
        
        public virtual long BerechnungId
        {
            get
            {
                // A loaded Berechnung's Id takes precedence over the stored field.
                return Berechnung?.Id
                       ?? _berechnungId;
            }
            set
            {
                if (_berechnungId != value)
                {
                    _berechnungId = value;
                    OnPropertyChanged("BerechnungId");
                    Changed = true;
                    // The assigned id disagrees with the loaded object, so the object is cleared.
                    // Berechnung = null re-enters this setter with 0, so the requested id is
                    // written back afterwards.
                    if (_berechnung != null && _berechnung.Id != value)
                    {
                        Berechnung = null;
                        _berechnungLoaded = false;

                        // Trace: object with Id 3 loaded, 8 assigned. The field goes 8, then 0,
                        // then 8 again, BerechnungLoaded becomes false, and "BerechnungId" is
                        // raised twice from this branch.
                        _berechnungId = value;
                        OnPropertyChanged("BerechnungId");
                    }
                }
            }
        }

        /// <summary>
        /// Assigns object and id together without setting Changed or touching BerechnungLoaded. The
        /// "Berechnung" event is raised only when raisePropertyChanged is true.
        /// </summary>
        protected internal void SetBerechnung(GstSolmerexBerechnung value, bool raisePropertyChanged)
        {
            _berechnung = value;
            if (value == null)
                _berechnungId = 0;
            else
                _berechnungId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("Berechnung");
        }

        public static bool BaseObjectEquals(GstSolmerexData x, GstSolmerexData y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Same reference or both null gives true, and exactly one null gives false. Unlike the
        /// calculation class, no base comparison runs here. The array flag goes unused, since no
        /// field is an array.
        /// </summary>
        public static bool BaseObjectEquals(GstSolmerexData x, GstSolmerexData y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y))
                return true;

            if (x == null || y == null)
                return false;

            // The link is compared by id, so records pointing at different instances with equal
            // ids match.
            if (!((ignoreProperty?.Invoke(nameof(BerechnungId)) ?? false) || (x.BerechnungId == y.BerechnungId)))
                return false;
            if (!((ignoreProperty?.Invoke(nameof(RueckstellungSolmerex)) ?? false) || (x.RueckstellungSolmerex == y.RueckstellungSolmerex)))
                return false;
            if (!((ignoreProperty?.Invoke(nameof(RueckstellungSolz)) ?? false) || (x.RueckstellungSolz == y.RueckstellungSolz)))
                return false;
            if (!((ignoreProperty?.Invoke(nameof(RueckstellungGst)) ?? false) || (x.RueckstellungGst == y.RueckstellungGst)))
                return false;
            if (!((ignoreProperty?.Invoke(nameof(RueckstellungZerlegungSumme)) ?? false) || (x.RueckstellungZerlegungSumme == y.RueckstellungZerlegungSumme)))
                return false;
            if (!((ignoreProperty?.Invoke(nameof(RueckstellungBetriebe)) ?? false) || (x.RueckstellungBetriebe == y.RueckstellungBetriebe)))
                return false;
            if (!((ignoreProperty?.Invoke(nameof(TantiemeGesamt)) ?? false) || (x.TantiemeGesamt == y.TantiemeGesamt)))
                return false;
            if (!((ignoreProperty?.Invoke(nameof(TantiemenEmpfaenger)) ?? false) || (x.TantiemenEmpfaenger == y.TantiemenEmpfaenger)))
                return false;
            return true;
        }
    }
}
