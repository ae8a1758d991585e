/*
 * Represents one persisted record of four Guid properties on BaseObject, all marked Required:
 * HostProzessGuid, HostPositionGuid, VorlagenProzessGuid and ProzessGuid. Each setter writes its
 * field, sets Changed and raises OnPropertyChanged only when the Guid differs. The static
 * BaseObjectEquals overloads compare the four values, with an optional predicate that skips named
 * properties.
 */
using System;
using Vallalia;
using Vallalia.Common;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
    [global::System.Serializable]
    public class ProzHilfZuordnung : BaseObject
    {
        private System.Guid _hostProzessGuid;
        private System.Guid _hostPositionGuid;
        private System.Guid _vorlagenProzessGuid;
        private System.Guid _prozessGuid;

        public ProzHilfZuordnung() 
        { 

        }

        [Required(true)]
        public virtual System.Guid HostProzessGuid
        {
            get 
            { 
                return _hostProzessGuid;
            }
            set
            {
                // Guid comparison is by value, so reassigning the same Guid leaves Changed and the
                // event untouched.
                if (_hostProzessGuid != value)
                {
                    _hostProzessGuid = value;
                    this.Changed = true;
                    this.OnPropertyChanged("HostProzessGuid");
                }
            }
        }

        [Required(true)]
        public virtual System.Guid HostPositionGuid
        {
            get 
            { 
                return _hostPositionGuid;
            }
            set
            {
                if (_hostPositionGuid != value)
                {
                    _hostPositionGuid = value;
                    this.Changed = true;
                    this.OnPropertyChanged("HostPositionGuid");
                }
            }
        }

        /// <summary>
        /// VorlagenProzessGuid and ProzessGuid are stored independently; no code here relates them
        /// to each other or to the two Host Guids.
        /// </summary>
        [Required(true)]
        public virtual System.Guid VorlagenProzessGuid
        {
            get 
            { 
                return _vorlagenProzessGuid;
            }
            set
            {
                if (_vorlagenProzessGuid != value)
                {
                    _vorlagenProzessGuid = value;
                    this.Changed = true;
                    this.OnPropertyChanged("VorlagenProzessGuid");
                }
            }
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

        public static bool BaseObjectEquals(ProzHilfZuordnung x, ProzHilfZuordnung y)
        {
            // Shortcut passing treatNullAndEmptyArrayAsEqual as true and no ignore predicate.
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(ProzHilfZuordnung x, ProzHilfZuordnung y, bool treatNullAndEmptyArrayAsEqual, 
                                            global::System.Predicate<string> ignoreProperty = null)
        {
            // The same instance, or two nulls, is equal; exactly one null is unequal.
            if (object.ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            // Clauses are checked in declaration order and && stops at the first mismatch; a
            // clause also passes when ignoreProperty returns true for its name, e.g. ignoring
            // "ProzessGuid" makes two records with the same HostProzessGuid, HostPositionGuid and
            // VorlagenProzessGuid equal.
            return (((ignoreProperty != null && ignoreProperty("HostProzessGuid")) || x.HostProzessGuid == y.HostProzessGuid) &&
                    ((ignoreProperty != null && ignoreProperty("HostPositionGuid")) || x.HostPositionGuid == y.HostPositionGuid) &&
                    ((ignoreProperty != null && ignoreProperty("VorlagenProzessGuid")) || x.VorlagenProzessGuid == y.VorlagenProzessGuid) &&
                    ((ignoreProperty != null && ignoreProperty("ProzessGuid")) || x.ProzessGuid == y.ProzessGuid));
        }
    }
}
