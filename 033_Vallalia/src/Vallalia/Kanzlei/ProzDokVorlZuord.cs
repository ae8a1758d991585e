/*
 * Represents one persisted record of three Guid keys, ProzessGuid, PositionGuid and VorlagenGuid,
 * on BaseObject; each setter only writes, sets Changed and raises OnPropertyChanged when the value
 * differs, and BaseObjectEquals compares the three Guids with an optional predicate that skips
 * named ones.
 */
using System;
using Vallalia;
using Vallalia.Common;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Implementationsklasse für die Referenz eines Prozesses auf später zuzuordnende Dokumentvorlagen.
    /// </summary>
    [global::System.Serializable]
    public class ProzDokVorlZuord : BaseObject
    {
        private System.Guid _prozessGuid;
        private System.Guid _positionGuid;
        private System.Guid _vorlagenGuid;

        public ProzDokVorlZuord() 
        { 

        }

        /// <summary>
        /// None of the three properties carries the Required attribute.
        /// </summary>
        public virtual System.Guid ProzessGuid
        {
            get 
            { 
                return _prozessGuid;
            }
            set
            {
                // Guid comparison is by value, so reassigning an equal Guid raises no event and
                // leaves Changed unset.
                if (_prozessGuid != value)
                {
                    _prozessGuid = value;
                    this.Changed = true;
                    this.OnPropertyChanged("ProzessGuid");
                }
            }
        }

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

        public virtual System.Guid VorlagenGuid
        {
            get 
            { 
                return _vorlagenGuid;
            }
            set
            {
                if (_vorlagenGuid != value)
                {
                    _vorlagenGuid = value;
                    this.Changed = true;
                    this.OnPropertyChanged("VorlagenGuid");
                }
            }
        }

        public static bool BaseObjectEquals(ProzDokVorlZuord x, ProzDokVorlZuord y)
        {
            // Shortcut passing treatNullAndEmptyArrayAsEqual as true and no ignore predicate.
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(ProzDokVorlZuord x, ProzDokVorlZuord y, bool treatNullAndEmptyArrayAsEqual, 
                                            global::System.Predicate<string> ignoreProperty = null)
        {
            // The same instance, or two nulls, is equal; exactly one null is unequal.
            if (object.ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            // A clause passes when ignoreProperty returns true for that name or the Guids match;
            // e.g. ignoring "PositionGuid" makes two records equal that share only ProzessGuid and
            // VorlagenGuid.
            return (((ignoreProperty != null && ignoreProperty("ProzessGuid")) || x.ProzessGuid == y.ProzessGuid) &&
                    ((ignoreProperty != null && ignoreProperty("PositionGuid")) || x.PositionGuid == y.PositionGuid) &&
                    ((ignoreProperty != null && ignoreProperty("VorlagenGuid")) || x.VorlagenGuid == y.VorlagenGuid));
        }
    }
}
