/*
 * Resolves placeholders and IF predicates against the public properties of one model object, found
 * by reflection on T. The placeholder name picks a property, and a collection property yields one
 * element chosen by the placeholder's index. Only bool and bool? properties act as predicates, and
 * aggregates are left to other providers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Vallalia.Common.Reporting
{
    public class DataModelParseProvider<T> : IValueParseProvider where T : class
    {
        private readonly T _item;

        public DataModelParseProvider(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }
            this._item = item;
        }

        /// <summary>
        /// Lets a derived class act as its own model, so its public properties declared on T are
        /// read from the instance itself.
        /// </summary>
        protected DataModelParseProvider()
        {
            this._item = (this as T)!;
        }

        private PropertyInfo? GetProperty(string propertyName)
        {
            return typeof(T).GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public);
        }

        public bool ParseVariable(string variable, string format, int rowIndex, int colIndex, out string formatted)
        {
            if (variable == null)
            {
                throw new ArgumentNullException(nameof(variable));
            }
            formatted = null;
            PropertyInfo? info = this.GetProperty(variable);
            if (info == null)
            {
                return false;
            }
            object value = info.GetValue(this._item, null)!;
            // Strings are enumerable but must print whole, hence the type check; for other
            // collections a dictionary contributes its values in its own enumeration order.
            if (value is IEnumerable values && value.GetType() != typeof(string))
            {
                if (values is System.Collections.IDictionary dic)
                {
                    values = dic.Values;
                }
                // The column index picks the element: %werte[2]% gives the third. Without an index
                // col is -1, Skip(-1) skips nothing and the first element is used; an index past
                // the end makes First throw InvalidOperationException.
                value = values.Cast<object>().Skip(colIndex).First();
            }
            // A null value counts as resolved with formatted null, so the parser removes the
            // placeholder instead of asking other providers.
            if (value == null)
            {
                return true;
            }
            format = (string.IsNullOrWhiteSpace(format) ? "{0}" : ("{0:" + format + "}"));
            formatted = string.Format(format, value);
            return true;
        }

        public bool ParseAggregateVariable(string variable, string format, string aggreate, out string formatted)
        {
            formatted = null;
            // Not used here
            return false;
        }

        public bool ParsePredicate(string predicate, out bool result)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException(nameof(predicate));
            }
            result = false;
            PropertyInfo? info = this.GetProperty(predicate);
            if (info == null)
            {
                return false;
            }
            if (info.PropertyType == typeof(bool))
            {
                result = (bool)info.GetValue(this._item, null)!;
                return true;
            }
            if (info.PropertyType == typeof(bool?))
            {
                // A null bool? reads as false, yet the predicate still counts as resolved, so the
                // ELSE branch is chosen.
                result = ((info.GetValue(this._item, null) as bool?) == true);
                return true;
            }
            return false;
        }
    }

}
