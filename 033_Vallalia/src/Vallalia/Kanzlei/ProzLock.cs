/*
 * Represents one persisted record of a string LockKey, a LockTime, an int SbNr and a string SbName
 * on BaseObject. Its only logic is change tracking, with setters that mark Changed and raise
 * OnPropertyChanged when a value differs, plus the static BaseObjectEquals overloads; nothing here
 * checks, compares or expires LockTime.
 */
using System;
using Vallalia;
using Vallalia.Common;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
    [global::System.Serializable]
    public class ProzLock : BaseObject
    {
        private string _lockKey;
        private System.DateTime _lockTime;
        private int _sbNr;
        private string _sbName;

        public ProzLock() 
        { 

        }

        [Required(true)]
        public virtual string LockKey
        {
            get 
            { 
                return _lockKey;
            }
            set
            {
                // String != compares content ordinally, so keys differing only in letter case
                // count as different values.
                if (_lockKey != value)
                {
                    _lockKey = value;
                    this.Changed = true;
                    this.OnPropertyChanged("LockKey");
                }
            }
        }

        [Required(true)]
        public virtual System.DateTime LockTime
        {
            get 
            { 
                return _lockTime;
            }
            set
            {
                // DateTime != compares ticks and ignores Kind, so a local and a UTC value with the
                // same ticks count as equal and raise no event.
                if (_lockTime != value)
                {
                    _lockTime = value;
                    this.Changed = true;
                    this.OnPropertyChanged("LockTime");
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

        /// <summary>
        /// The only property of this record without Required.
        /// </summary>
        public virtual string SbName
        {
            get 
            { 
                return _sbName;
            }
            set
            {
                if (_sbName != value)
                {
                    _sbName = value;
                    this.Changed = true;
                    this.OnPropertyChanged("SbName");
                }
            }
        }

        public static bool BaseObjectEquals(ProzLock x, ProzLock y)
        {
            // Shortcut passing treatNullAndEmptyArrayAsEqual as true and no ignore predicate.
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(ProzLock x, ProzLock y, bool treatNullAndEmptyArrayAsEqual, 
                                            global::System.Predicate<string> ignoreProperty = null)
        {
            // The same instance, or two nulls, is equal; exactly one null is unequal.
            if (object.ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            // LockTime is compared with DateTime ==, which again ignores Kind; e.g. ignoring
            // "LockTime" makes two locks with the same LockKey, SbNr and SbName equal whatever
            // their times.
            return (((ignoreProperty != null && ignoreProperty("LockKey")) || x.LockKey == y.LockKey) &&
                    ((ignoreProperty != null && ignoreProperty("LockTime")) || x.LockTime == y.LockTime) &&
                    ((ignoreProperty != null && ignoreProperty("SbNr")) || x.SbNr == y.SbNr) &&
                    ((ignoreProperty != null && ignoreProperty("SbName")) || x.SbName == y.SbName));
        }
    }
}
