/*
 * Serializable link record pairing a SteuerBerechnung with a Mandant. Each side is held both as an
 * object and as an id. Setting an object pushes its id through the id setter, and assigning an id
 * that disagrees with a loaded object drops that object but keeps the id. SetBerechnung and
 * SetMandant set object and id together without marking the record changed. BaseObjectEquals
 * compares only the two ids.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.Common;
using DrariRia;

namespace Vallalia.Steuern
{
    [Serializable]
    public class KontenzuordnungMandant : BaseObject
    {
        /// <summary>
        /// May be null while _berechnungId holds an id.
        /// </summary>
        private SteuerBerechnung _berechnung;
        private Mandant _mandant;
        private bool _berechnungLoaded;
        private long _berechnungId;
        private bool _mandantLoaded;
        private long _mandantId;
        
        public KontenzuordnungMandant()            
        {
        }
        
        /// <summary>
        /// Both references are required and carry the cascade delete attribute.
        /// </summary>
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual SteuerBerechnung Berechnung
        {
            get { return _berechnung; }
            set
            {
                if (!ReferenceEquals(_berechnung, value))
                {
                    _berechnung = value;
                    Changed = true;
                    // The id setter runs after _berechnung holds the new object, so the ids agree
                    // and the object stays. Null stores 0.
                    BerechnungId = value?.Id ?? 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Berechnung"));
                }
            }
        }
        
        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual Mandant Mandant
        {
            get { return _mandant; }
            set
            {
                if (!ReferenceEquals(_mandant, value))
                {
                    _mandant = value;
                    Changed = true;
                    MandantId = value?.Id ?? 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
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
                // A loaded object's Id wins over the stored field.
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
                    // A mismatching id clears Berechnung, which re-enters this setter with 0. The
                    // requested id is therefore re-assigned below. Trace: object Id 4, assign 6,
                    // giving field 6, then 0, then 6.
                    if (_berechnung != null && _berechnung.Id != value)
                    {
                        Berechnung = null;
                        _berechnungLoaded = false;

                        _berechnungId = value;
                        OnPropertyChanged("BerechnungId");
                    }
                }
            }
        }

        /// <summary>
        /// Sets object and id directly without setting Changed or BerechnungLoaded. The event is
        /// raised only when asked.
        /// </summary>
        protected internal void SetBerechnung(SteuerBerechnung value, bool raisePropertyChanged)
        {
            _berechnung = value;
            if (value == null)
                _berechnungId = 0;
            else
                _berechnungId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("Berechnung");
        }
        
        [Browsable(false)]
        public bool MandantLoaded
        {
            get { return _mandantLoaded; }
            set { _mandantLoaded = value; }
        }
        
        public virtual long MandantId
        {
            get
            {
                // Same precedence as BerechnungId: the loaded Mandant's Id first, then the stored
                // field.
                return Mandant?.Id
                       ?? _mandantId;
            }
            set
            {
                if (_mandantId != value)
                {
                    _mandantId = value;
                    OnPropertyChanged("MandantId");
                    Changed = true;
                    // Same recovery as for Berechnung: clearing Mandant zeroes the id via this
                    // setter, so the requested value is written back and MandantLoaded is cleared.
                    if (_mandant != null && _mandant.Id != value)
                    {
                        Mandant = null;
                        _mandantLoaded = false;

                        _mandantId = value;
                        OnPropertyChanged("MandantId");
                    }
                }
            }
        }

        /// <summary>
        /// Sets the Mandant object and _mandantId without setting Changed, optionally raising
        /// "Mandant".
        /// </summary>
        protected internal void SetMandant(Mandant value, bool raisePropertyChanged)
        {
            _mandant = value;
            if (value == null)
                _mandantId = 0;
            else
                _mandantId = value.Id;
            if (raisePropertyChanged)
                OnPropertyChanged("Mandant");
        }

        public static bool BaseObjectEquals(KontenzuordnungMandant x, KontenzuordnungMandant y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Compares the ids only, so loaded object instances play no part beyond supplying their Id
        /// through the getters.
        /// </summary>
        public static bool BaseObjectEquals(KontenzuordnungMandant x, KontenzuordnungMandant y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y))
                return true;

            if (x == null || y == null)
                return false;

            if (!((ignoreProperty?.Invoke(nameof(BerechnungId)) ?? false) || (x.BerechnungId == y.BerechnungId)))
                return false;
            if (!((ignoreProperty?.Invoke(nameof(MandantId)) ?? false) || (x.MandantId == y.MandantId)))
                return false;
            return true;
        }
    }
}
