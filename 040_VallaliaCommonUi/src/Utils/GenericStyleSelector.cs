/*
 * Picks a WPF style for a bound item by scanning SelectorItems in order and returning the style of
 * the first entry that matches, or null if none does. An entry can match on the item's runtime
 * type, on one of the item's properties read through TypeDescriptor, on the item itself, or on a
 * mix of these. ContentProperty lets XAML list entries directly inside the selector element, and
 * they fill the collection in declaration order.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Vallalia.Common.Ui.Utils
{
    /// <summary>
    /// A StyleSelector that only returns styles for objects with specific property values.
    /// </summary>
    [ContentProperty(nameof(SelectorItems))]
    [SuppressMessage("ReSharper", "CommentTypo")]
    public sealed class GenericStyleSelector : StyleSelector
    {
        /// <summary>
        /// Order matters here: the first matching entry wins, and the last entry also supplies the
        /// style for a null item.
        /// </summary>
        public Collection<GenericStyleSelectorItem> SelectorItems { get; } = new Collection<GenericStyleSelectorItem>();

        /// <summary>
        /// Returns the style of the first selector item whose type and/or property value matches the item.
        /// </summary>
        /// <param name="item">Binded Item (view binded to property)</param>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            // A null item cannot be type-checked or read, so the last entry's style is the
            // fallback; with no entries the result is null.
            if (item == null)
            {
                return SelectorItems.Count > 0 ? SelectorItems.Last().Style : null;
            }

            foreach (var selectorItem in SelectorItems)
            {
                // For typed entries a type mismatch skips the entry. After a type match, an empty
                // PropertyName and a property name the item does not have both count as a match on
                // type alone.
                if (selectorItem.StyledType != null)
                {
                    if (!IsDerived(item.GetType(), selectorItem.StyledType))
                    {
                        continue;
                    }

                    if (string.IsNullOrEmpty(selectorItem.PropertyName))
                    {
                        return selectorItem.Style;
                    }
                    var propertyDescriptor = TypeDescriptor.GetProperties(item)[selectorItem.PropertyName];
                    if (propertyDescriptor == null)
                    {
                        return selectorItem.Style;
                    }
                    var propertyValue = propertyDescriptor.GetValue(item);
                    // Both null is a match and exactly one null is a rejection. Otherwise
                    // Value.Equals decides, so the types must agree: an int 1 does not match a
                    // property holding 1L, and the string "True" does not match a bool true.
                    if (propertyValue == null && selectorItem.Value == null)
                    {
                        return selectorItem.Style;
                    }

                    if (propertyValue == null || selectorItem.Value == null)
                    {
                        continue;
                    }
                    if (!selectorItem.Value.Equals(propertyValue))
                    {
                        continue;
                    }

                    return selectorItem.Style;
                }

                // Untyped entries compare the item itself, or that property's value when
                // PropertyName is set. Unlike the typed branch, an unknown property name skips the
                // entry instead of matching.
                object left = item;
                if (!string.IsNullOrEmpty(selectorItem.PropertyName))
                {
                    var propertyDescriptor = TypeDescriptor.GetProperties(item)[selectorItem.PropertyName];
                    if (propertyDescriptor == null)
                    {
                        continue;
                    }

                    left = propertyDescriptor.GetValue(item);
                }

                if (selectorItem.Value == null && left == null)
                {
                    return selectorItem.Style;
                }
                if (selectorItem.Value != null && left != null)
                {
                    if (Equals(selectorItem.Value, left))
                    {
                        return selectorItem.Style;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Walks the base-class chain upward from itemType. It returns true on an exact type match
        /// or when the type at that level implements baseType as an interface, and returns false
        /// once it reaches a type with no base. Example: Button checked against Control matches
        /// after climbing through ButtonBase and ContentControl.
        /// </summary>
        private static bool IsDerived(Type itemType, Type baseType)
        {
            if(itemType == baseType)
            {
                return true;
            }
            if (baseType.IsInterface && itemType.GetInterfaces().Contains(baseType))
            {
                return true;
            }

            if (itemType.BaseType == null)
            {
                return false;
            }
            return IsDerived(itemType.BaseType, baseType);
        }
    }
    /// <summary>
    /// Holds one matching rule, with unset members left null. An entry with only Style set compares
    /// a null Value against the item itself, which a non-null item never satisfies.
    /// </summary>
    public struct GenericStyleSelectorItem
    {
        public string PropertyName { get; set; }

        public object Value { get; set; }

        public Style Style { get; set; }

        public Type StyledType { get; set; }
    }
}
