/*
 * Pairs a required Adresscode with a required byte array, FilterContainer. Setters store only on
 * change, then set Changed and raise PropertyChanged. BaseObjectEquals compares the code by string
 * equality and the array through ArrayHelper.Equals.
 */
using System;
using System.ComponentModel;
using Vallalia.Common;

namespace Vallalia.Kanzlei
{
    [System.SerializableAttribute()]
    public class PbReadedElements : Vallalia.BaseObject
    {
        
        private string _adresscode;        
        private byte[] _filterContainer;

        public PbReadedElements()
        {
        }
        
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        public virtual string Adresscode
        {
            get
            {
                return _adresscode;
            }
            set
            {
                if (_adresscode != value)
                {
                    _adresscode = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Adresscode"));
                }
            }
        }
        
        [Vallalia.ComponentModel.RequiredAttribute(true)]
        public virtual byte[] FilterContainer
        {
            get
            {
                return _filterContainer;
            }
            set
            {
                // != on a byte[] compares references. A new array with identical bytes still marks
                // Changed, while editing the same array in place raises nothing.
                if (_filterContainer != value)
                {
                    _filterContainer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("FilterContainer"));
                }
            }
        }

        public static bool BaseObjectEquals(Vallalia.Kanzlei.PbReadedElements x, Vallalia.Kanzlei.PbReadedElements y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// treatNullAndEmptyArrayAsEqual is passed on to ArrayHelper.Equals for FilterContainer.
        /// The two-argument overload passes true.
        /// </summary>
        public static bool BaseObjectEquals(Vallalia.Kanzlei.PbReadedElements x, Vallalia.Kanzlei.PbReadedElements y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            if (System.Object.ReferenceEquals(x, y))
            {
                return true;
            }
            if (((x == null) 
                        || (y == null)))
            {
                return false;
            }
            // Ordinal string comparison; two null codes match.
            if (((ignoreProperty != null) 
                        && ignoreProperty("Adresscode") 
                        || (x.Adresscode == y.Adresscode)))
            {
                // The array is compared through ArrayHelper.Equals with the caller's flag rather
                // than by reference.
                if (((ignoreProperty != null) 
                            && ignoreProperty("FilterContainer") 
                            || Vallalia.Common.ArrayHelper.Equals(x.FilterContainer, y.FilterContainer, treatNullAndEmptyArrayAsEqual)))
                {
                    return true;
                }
            }
            return false;
        }
        
    }
}
