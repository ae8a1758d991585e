/*
 * Resolves aggregate placeholders over a list of objects. The placeholder name selects a public
 * numeric property of T, a getter converts each item's value to double, and an aggregator chosen
 * by the aggregate name combines the values into one formatted result. Plain variables and
 * predicates are never answered here, so those fall through to other providers.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Vallalia.Common.Reporting.Aggregators;

namespace Vallalia.Common.Reporting
{

    public class DataListParseProvider<T> : IValueParseProvider where T : class
    {
        private readonly IList<T> _list;

        public DataListParseProvider(IList<T> list)
        {
            if (list == null)
            {
                throw new ArgumentNullException(nameof(list));
            }
            _list = list;
        }

        /// <summary>
        /// The lookup is case-sensitive, while the parser's placeholder regex ignores case, so the
        /// placeholder must spell the property exactly as it is declared.
        /// </summary>
        private PropertyInfo? GetProperty(string propertyName)
        {
            return typeof(T).GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public);
        }

        /// <summary>
        /// Supports int, long, float, double and decimal and their nullable forms; any other type,
        /// or a missing property, gives null and the placeholder is not handled.
        /// </summary>
        private Func<T, double>? GetValueFunc(PropertyInfo? info)
        {
            if (info == null)
            {
                return null;
            }
            if (info.PropertyType == typeof(int))
            {
                return (T x) => (int)info.GetValue(x, null)!;
            }
            if (info.PropertyType == typeof(long))
            {
                return (T x) => (long)info.GetValue(x, null)!;
            }
            if (info.PropertyType == typeof(float))
            {
                return (T x) => (float)info.GetValue(x, null)!;
            }
            if (info.PropertyType == typeof(double))
            {
                return (T x) => (double)info.GetValue(x, null)!;
            }
            if (info.PropertyType == typeof(decimal))
            {
                // The boxed value is unboxed as decimal first, because unboxing a boxed decimal
                // straight to double throws.
                return (T x) => (double)(decimal)info.GetValue(x, null)!;
            }
            if (info.PropertyType == typeof(int?))
            {
                // A null in a nullable property counts as 0 and still takes part in the aggregate:
                // values 2, null and 4 feed 2, 0 and 4.
                return (T x) => (info.GetValue(x, null) as int?).GetValueOrDefault();
            }
            if (info.PropertyType == typeof(long?))
            {
                return (T x) => (info.GetValue(x, null) as long?).GetValueOrDefault();
            }
            if (info.PropertyType == typeof(float?))
            {
                return (T x) => (info.GetValue(x, null) as float?).GetValueOrDefault();
            }
            if (info.PropertyType == typeof(double?))
            {
                return (T x) => (info.GetValue(x, null) as double?).GetValueOrDefault();
            }
            if (info.PropertyType == typeof(decimal?))
            {
                return (T x) => (double)(info.GetValue(x, null) as decimal?).GetValueOrDefault();
            }
            return null;
        }

        public bool ParseVariable(string variable, string format, int rowIndex, int colIndex, out string formatted)
        {
            formatted = null;
            return false;
        }

        public bool ParseAggregateVariable(string variable, string format, string aggreate, out string formatted)
        {
            if (variable == null)
            {
                throw new ArgumentNullException(nameof(variable));
            }
            formatted = null;
            PropertyInfo? property = this.GetProperty(variable);
            Func<T, double>? valueFunc = this.GetValueFunc(property);
            if (valueFunc == null || property == null)
            {
                return false;
            }
            IAggregator? aggregator = AggregatorProvider.GetAggregator(aggreate, _list, valueFunc);
            // When no aggregator comes back for the name, the placeholder is left for other
            // providers.
            if (aggregator == null)
            {
                return false;
            }
            // Format "N2" becomes "{0:N2}" and blank gives "{0}"; the aggregated value is
            // formatted with the current culture.
            format = (string.IsNullOrWhiteSpace(format) ? "{0}" : ("{0:" + format + "}"));
            formatted = string.Format(format, aggregator.GetAggregatedValue());
            return true;
        }

        public bool ParsePredicate(string predicate, out bool result)
        {
            return result = false;
        }
    }

}
