/*
 * Represents one persisted record holding a ProzessGuid, a PositionGuid, a short ZuordnungsTyp, a
 * byte array Daten and an int AnzahlElemente on BaseObject. Setters write, set Changed and raise
 * OnPropertyChanged only when the value differs. The static BaseObjectEquals overloads compare the
 * five properties, handing Daten to ArrayHelper.Equals together with the
 * treatNullAndEmptyArrayAsEqual flag.
 */
using System;
using Vallalia;
using Vallalia.Common;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
    [global::System.Serializable]
    public class ProzPosZuord : BaseObject
    {
        private System.Guid _prozessGuid;
        private System.Guid _positionGuid;
        private short _zuordnungsTyp;
        /// <summary>
        /// Holds the array instance as assigned; the getter returns that same instance, so writes
        /// made through it are not tracked by this class.
        /// </summary>
        private byte[] _daten;
        private int _anzahlElemente;

        public ProzPosZuord() 
        { 

        }

        [Required(true)]
        public virtual System.Guid ProzessGuid
        {
            get 
            { 
                return _prozessGuid;
            }
            set
            {
                if (_prozessGuid != value)
                {
                    _prozessGuid = value;
                    this.Changed = true;
                    this.OnPropertyChanged("ProzessGuid");
                }
            }
        }

        [Required(true)]
        public virtual System.Guid PositionGuid
        {
            get 
            { 
                return _positionGuid;
            }
            set
            {
                if (_positionGuid != value)
                {
                    _positionGuid = value;
                    this.Changed = true;
                    this.OnPropertyChanged("PositionGuid");
                }
            }
        }

        [Required(true)]
        [DisplayFormat("0.")]
        public virtual short ZuordnungsTyp
        {
            get 
            { 
                return _zuordnungsTyp;
            }
            set
            {
                if (_zuordnungsTyp != value)
                {
                    _zuordnungsTyp = value;
                    this.Changed = true;
                    this.OnPropertyChanged("ZuordnungsTyp");
                }
            }
        }

        [Required(true)]
        public virtual byte[] Daten
        {
            get 
            { 
                return _daten;
            }
            set
            {
                // Arrays are compared by reference here, so assigning a new array with identical
                // contents still sets Changed and raises the event, while writing into the current
                // array raises nothing.
                if (_daten != value)
                {
                    _daten = value;
                    this.Changed = true;
                    this.OnPropertyChanged("Daten");
                }
            }
        }

        /// <summary>
        /// No code here derives AnzahlElemente from Daten; both are set independently.
        /// </summary>
        [DisplayFormat("0.")]
        public virtual int AnzahlElemente
        {
            get 
            { 
                return _anzahlElemente;
            }
            set
            {
                if (_anzahlElemente != value)
                {
                    _anzahlElemente = value;
                    this.Changed = true;
                    this.OnPropertyChanged("AnzahlElemente");
                }
            }
        }

        public static bool BaseObjectEquals(ProzPosZuord x, ProzPosZuord y)
        {
            // Passes true for treatNullAndEmptyArrayAsEqual, which the full overload forwards to
            // ArrayHelper.Equals when comparing Daten.
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(ProzPosZuord x, ProzPosZuord y, bool treatNullAndEmptyArrayAsEqual, 
                                            global::System.Predicate<string> ignoreProperty = null)
        {
            // The same instance, or two nulls, is equal; exactly one null is unequal.
            if (object.ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            // Daten goes through ArrayHelper.Equals with the caller's flag rather than ==; the
            // other four use ==, and && stops at the first mismatch.
            return (((ignoreProperty != null && ignoreProperty("ProzessGuid")) || x.ProzessGuid == y.ProzessGuid) &&
                    ((ignoreProperty != null && ignoreProperty("PositionGuid")) || x.PositionGuid == y.PositionGuid) &&
                    ((ignoreProperty != null && ignoreProperty("ZuordnungsTyp")) || x.ZuordnungsTyp == y.ZuordnungsTyp) &&
                    ((ignoreProperty != null && ignoreProperty("Daten")) || Vallalia.Common.ArrayHelper.Equals(x.Daten, y.Daten, treatNullAndEmptyArrayAsEqual)) &&
                    ((ignoreProperty != null && ignoreProperty("AnzahlElemente")) || x.AnzahlElemente == y.AnzahlElemente));
        }
    }
}
