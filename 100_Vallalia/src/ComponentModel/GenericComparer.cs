/*
 * Compares two objects of type T by the value of one property, read through a PropertyDescriptor,
 * for sorting. Descending order comes from swapping the values before comparing. Example: values 1
 * and 2 ascending give a negative result, while descending compares 2 with 1 and gives a positive
 * one.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.ComponentModel
{
    public class GenericComparer<T> : IComparer<T>
    {
        private System.ComponentModel.PropertyDescriptor property;
        private System.Collections.IComparer comparer;
        private System.ComponentModel.ListSortDirection direction;

        public GenericComparer(System.ComponentModel.PropertyDescriptor property, System.ComponentModel.ListSortDirection direction)
        {
            this.property = property;
            this.comparer = property as System.Collections.IComparer;
            this.direction = direction;
        }

        #region IComparer Members

        public int Compare(T x, T y)
        {
            return CompareCore(x, y);
        }
        #endregion
        protected virtual int CompareCore(T x, T y)
        {

            object a = property.GetValue(x);
            object b = property.GetValue(y);

            return direction == System.ComponentModel.ListSortDirection.Descending ? CompareValues(b, a) : CompareValues(a, b);
        }
        /// <summary>
        /// The same reference or two nulls give 0, and a single null sorts first. Otherwise the
        /// first value must implement IComparable, or an ArgumentException naming the property is
        /// thrown.
        /// </summary>
        private int CompareValues(object a, object b)
        {
            if (a == b)
            {
                return 0;
            }
            if (a == null)
            {
                return -1;
            }
            if (b == null)
            {
                return 1;
            }

            IComparable ic1 = a as IComparable;

            if (!(a is System.IComparable))
            {
                throw new ArgumentException(string.Format("Der Typ der Eigenschaft {0} {1} stellt kein IComparer bereit.", property.PropertyType, property.Name));
            }

            return ic1.CompareTo(b);
        }
    }
}
