/*
 * Represents one persisted key/value pair of strings, SettingKey and SettingValue, both marked
 * Required; setters mark Changed and raise OnPropertyChanged only on a differing value, and
 * BaseObjectEquals compares the two strings.
 */
using System;
using Vallalia;
using Vallalia.Common;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
    [global::System.Serializable]
    public class ProzSettings : BaseObject
    {
        private string _settingKey;
        private string _settingValue;

        public ProzSettings() 
        { 

        }

        [Required(true)]
        public virtual string SettingKey
        {
            get 
            { 
                return _settingKey;
            }
            set
            {
                // String != is ordinal and case-sensitive, so keys differing only in case count as
                // different values.
                if (_settingKey != value)
                {
                    _settingKey = value;
                    this.Changed = true;
                    this.OnPropertyChanged("SettingKey");
                }
            }
        }

        [Required(true)]
        public virtual string SettingValue
        {
            get 
            { 
                return _settingValue;
            }
            set
            {
                if (_settingValue != value)
                {
                    _settingValue = value;
                    this.Changed = true;
                    this.OnPropertyChanged("SettingValue");
                }
            }
        }

        public static bool BaseObjectEquals(ProzSettings x, ProzSettings y)
        {
            // Shortcut passing treatNullAndEmptyArrayAsEqual as true and no ignore predicate.
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(ProzSettings x, ProzSettings y, bool treatNullAndEmptyArrayAsEqual, 
                                            global::System.Predicate<string> ignoreProperty = null)
        {
            if (object.ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            // SettingKey gets no special role in the comparison: two entries with the same key but
            // different values are unequal unless "SettingValue" is ignored.
            return (((ignoreProperty != null && ignoreProperty("SettingKey")) || x.SettingKey == y.SettingKey) &&
                    ((ignoreProperty != null && ignoreProperty("SettingValue")) || x.SettingValue == y.SettingValue));
        }
    }
}
