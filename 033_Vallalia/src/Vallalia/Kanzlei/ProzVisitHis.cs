/*
 * Represents one persisted record of a Guid ProzessId, an int SbNr and a DateTime LastVisit on
 * BaseObject, all marked Required. Setters mark Changed and raise OnPropertyChanged only on a
 * differing value. BaseObjectEquals compares the three properties with an optional predicate that
 * skips named ones, and nothing here updates LastVisit on its own.
 */
using System;
using Vallalia;
using Vallalia.Common;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
    [global::System.Serializable]
    public class ProzVisitHis : BaseObject
    {
        private System.Guid _prozessId;
        private int _sbNr;
        private System.DateTime _lastVisit;

        public ProzVisitHis() 
        { 

        }

        [Required(true)]
        public virtual System.Guid ProzessId
        {
            get 
            { 
                return _prozessId;
            }
            set
            {
                if (_prozessId != value)
                {
                    _prozessId = value;
                    this.Changed = true;
                    this.OnPropertyChanged("ProzessId");
                }
            }
        }

        [Required(true)]
        [DisplayFormat("0.")]
        public virtual int SbNr
        {
            get 
            { 
                return _sbNr;
            }
            set
            {
                if (_sbNr != value)
                {
                    _sbNr = value;
                    this.Changed = true;
                    this.OnPropertyChanged("SbNr");
                }
            }
        }

        [Required(true)]
        public virtual System.DateTime LastVisit
        {
            get 
            { 
                return _lastVisit;
            }
            set
            {
                // DateTime != compares ticks and ignores Kind, so writing the same tick count with
                // a different Kind raises no event.
                if (_lastVisit != value)
                {
                    _lastVisit = value;
                    this.Changed = true;
                    this.OnPropertyChanged("LastVisit");
                }
            }
        }

        public static bool BaseObjectEquals(ProzVisitHis x, ProzVisitHis y)
        {
            // Shortcut passing treatNullAndEmptyArrayAsEqual as true and no ignore predicate.
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(ProzVisitHis x, ProzVisitHis y, bool treatNullAndEmptyArrayAsEqual, 
                                            global::System.Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y)) return true;
            // The same instance, or two nulls, is equal; exactly one null is unequal.
            if (x == null || y == null) return false;
            // A clause passes when ignoreProperty returns true for its name or the values match;
            // e.g. ignoring "LastVisit" makes two entries for the same ProzessId and SbNr equal.
            return (((ignoreProperty != null && ignoreProperty("ProzessId")) || x.ProzessId == y.ProzessId) &&
                    ((ignoreProperty != null && ignoreProperty("SbNr")) || x.SbNr == y.SbNr) &&
                    ((ignoreProperty != null && ignoreProperty("LastVisit")) || x.LastVisit == y.LastVisit));
        }
    }
}
