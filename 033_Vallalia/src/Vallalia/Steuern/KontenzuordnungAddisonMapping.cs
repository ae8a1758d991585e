/*
 * Serializable record holding one required string, AddisonId. Its setter assigns only on a value
 * change, sets Changed, and raises PropertyChanged. BaseObjectEquals matches two instances by that
 * string unless ignoreProperty excludes it.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.Common;

namespace Vallalia.Steuern
{
    [Serializable]
    public class KontenzuordnungAddisonMapping : BaseObject
    {
        private string _addisonId;
        
        public KontenzuordnungAddisonMapping()            
        {
        }
        
        [Required(true)]
        public virtual string AddisonId
        {
            get { return _addisonId; }
            set
            {
                // String != compares contents, so re-assigning an equal string raises no event.
                if (_addisonId != value)       
                {
                    _addisonId = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AddisonId"));
                }
            }
        }
        
        public static bool BaseObjectEquals(KontenzuordnungAddisonMapping x, KontenzuordnungAddisonMapping y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Same reference or both null gives true, and exactly one null gives false. The array flag
        /// has no effect, as there is no array field.
        /// </summary>
        public static bool BaseObjectEquals(KontenzuordnungAddisonMapping x, KontenzuordnungAddisonMapping y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            if (ReferenceEquals(x, y))
                return true;

            if (x == null || y == null)
                return false;

            if (!((ignoreProperty?.Invoke(nameof(AddisonId)) ?? false) || (x.AddisonId == y.AddisonId)))
                return false;
            return true;
        }
    }
}
