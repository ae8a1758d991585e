/*
 * Pairs a property descriptor with a number so that properties sort by that number first and by
 * display name within the same number. Example: order 0 "Zeta" sorts before order 1 "Alpha", and
 * between two order-1 entries "Beta" and "Alpha", "Alpha" comes first.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Vallalia.ComponentModel
{
    [DebuggerDisplay("{order} - {DisplayName}")]
    class OrderedProperty : IComparable<OrderedProperty>
    {
        private readonly PropertyDescriptor descriptor;
        private readonly int order;

        internal OrderedProperty(PropertyDescriptor descriptor, int order)
        {
            this.descriptor = descriptor;
            this.order = order;
        }
        public PropertyDescriptor Descriptor
        {
            get { return descriptor; }
        }
        public int Order
        {
            get { return order; }
        }
        /// <summary>
        /// Falls back to the property name when the display name is null or empty.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (!string.IsNullOrEmpty(descriptor.DisplayName))
                {
                    return descriptor.DisplayName;
                }

                return descriptor.Name;
            }
        }
        #region IComparable<OrderedProperty> Members

        public int CompareTo(OrderedProperty other)
        {
            if (order == other.order)
            {
                return string.Compare(DisplayName, other.DisplayName);
            }

            return order.CompareTo(other.order);
        }

        #endregion
    }
}
