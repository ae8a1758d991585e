/*
 * Represents a persisted pairing of an int Sachbearbeiter with a ProzPositionBase reference on
 * BaseObject. Position and the numeric PositionId follow the same coupling as ArchivAufgabe and
 * ArchivAufgabeId in ProzAufgabenList. Assigning the reference pushes its Id into PositionId, a
 * PositionId that disagrees with a held reference drops that reference, and SetPosition writes
 * both fields without setting Changed. BaseObjectEquals sees the position only through PositionId.
 */
using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.ApplicationServices;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Implementationsklasse für die Geschäftsobjektdefinition der zugeordneten Sachbearbeiter einer Kanzleicontrollingposition
    /// im Kanzleiauswertungsbereich.
    /// </summary>
    [global::System.Serializable]
    public class ProzPosControllingSB : BaseObject
    {
        private int _sachbearbeiter;
        /// <summary>
        /// While set, the PositionId getter reports this object's Id instead of _positionId.
        /// </summary>
        private ProzPositionBase _position;
        private bool _positionLoaded;
        private long _positionId;

        public ProzPosControllingSB() 
        { 

        }

        [Required(true)]
        [DisplayFormat("0.")]
        public virtual int Sachbearbeiter
        {
            get 
            { 
                return _sachbearbeiter;
            }
            set
            {
                if (_sachbearbeiter != value)
                {
                    _sachbearbeiter = value;
                    this.Changed = true;
                    this.OnPropertyChanged("Sachbearbeiter");
                }
            }
        }

        [Required(true)]
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual ProzPositionBase Position
        {
            get { return _position; }
            set
            {
                // Compared by reference, so a different instance with the same Id still counts as
                // a change.
                if (!object.ReferenceEquals(_position, value))
                {
                    _position = value;
                    this.Changed = true;
                    // Storing the reference first lets the PositionId setter find a matching Id
                    // and keep the reference; null turns the id into 0.
                    this.PositionId = value?.Id ?? 0;
                    this.OnPropertyChanged("Position");
                }
            }
        }

        [Browsable(false)]
        public bool PositionLoaded
        {
            get { return _positionLoaded; }
            set { _positionLoaded = value; }
        }

        public virtual long PositionId
        {
            get
            {
                return this.Position?.Id ?? _positionId;
            }

            set
            {
                if (_positionId != value)
                {
                    _positionId = value;

                    this.OnPropertyChanged("PositionId");
                    this.Changed = true;
                    // Clearing Position re-enters PositionId with 0 and overwrites the field, so
                    // the id is restored below; e.g. reference Id 3, id set to 9: the field goes
                    // 9, 0, 9 and PositionLoaded becomes false.
                    if (_position != null && _position.Id != value)
                    {
                        this.Position = null;
                        _positionLoaded = false;
                        _positionId = value; 
                        this.OnPropertyChanged("PositionId");
                    }
                }
            }
        }

       
        /// <summary>
        /// Bypasses the setters: Changed is not touched, PositionLoaded keeps its value, no
        /// PositionId event is raised, and Position is announced only on request.
        /// </summary>
        protected internal void SetPosition(ProzPositionBase value, bool raisePropertyChanged)
        {
            _position = value;
            if (value == null)
            {
                _positionId = 0;
            }
            else
            {
                _positionId = value.Id;
            }

            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("Position");
            }
        }

        public static bool BaseObjectEquals(ProzPosControllingSB x, ProzPosControllingSB y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(ProzPosControllingSB x, ProzPosControllingSB y, bool treatNullAndEmptyArrayAsEqual, 
                                            global::System.Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            // Only Sachbearbeiter and PositionId are compared, the latter through the getter, so
            // two entries pointing at different ProzPositionBase instances with the same Id are
            // equal.
            return (((ignoreProperty != null && ignoreProperty("Sachbearbeiter")) || x.Sachbearbeiter == y.Sachbearbeiter) &&
                    ((ignoreProperty != null && ignoreProperty("PositionId")) || x.PositionId == y.PositionId));
        }
    }
}
