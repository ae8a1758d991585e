/*
 * Holds named values set in code and resolves them as placeholders and IF predicates for the value
 * parser. Each SetValue overload stores, under the lower-cased key, a function that turns the
 * placeholder's format text into output, so formatting happens when the placeholder is resolved
 * and not when the value is set. Boolean values are also recorded as predicates. A key can be set
 * only once across all overloads, lookups ignore case, and the row and column indexes are not
 * used.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Common.Reporting
{
    public class DataKeyValueParseProvider : IValueParseProvider
    {
        /// <summary>
        /// Maps each lower-cased key to a function that takes the placeholder's format segment;
        /// string values ignore it, while numeric and date values pass it to string.Format.
        /// </summary>
        private readonly IDictionary<string, Func<string, string>> _dicVariables = new Dictionary<string, Func<string, string>>();

        /// <summary>
        /// Only keys set through the bool overload land here, and each of them is also in
        /// _dicVariables, so the duplicate check on _dicVariables covers this dictionary too.
        /// </summary>
        private readonly IDictionary<string, bool> _dicPredicates = new Dictionary<string, bool>();

        public void SetValue(string key, string value)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            // Keys that differ only in case collide: "Summe" and "SUMME" both become "summe", so
            // the second call throws.
            if (this._dicVariables.ContainsKey(key.ToLowerInvariant()))
            {
                throw new ArgumentException("Der Schlüssel " + key + " ist bereits vorhanden.", nameof(key));
            }
            // The string is returned as is, whatever format the placeholder carries; a null value
            // yields null, which the parser uses to remove the placeholder.
            _dicVariables.Add(key.ToLowerInvariant(), (string x) => value);
        }

        public void SetValue(string key, bool value)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            if (this._dicVariables.ContainsKey(key.ToLowerInvariant()))
            {
                throw new ArgumentException("Der Schlüssel " + key + " ist bereits vorhanden.", nameof(key));
            }
            // As text a bool renders as "Ja" or "Nein" regardless of format; the same value then
            // also decides %!IF key% blocks.
            _dicVariables.Add(key.ToLowerInvariant(), (string x) => value ? "Ja" : "Nein");
            _dicPredicates.Add(key.ToLowerInvariant(), value);
        }

        public void SetValue(string key, int value)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            if (this._dicVariables.ContainsKey(key.ToLowerInvariant()))
            {
                throw new ArgumentException("Der Schlüssel " + key + " ist bereits vorhanden.", nameof(key));
            }
            // The format is applied at parse time: for value 1234 and placeholder format "N0" the
            // pattern becomes "{0:N0}", which gives the number with the current culture's group
            // separators. The long, float, double and decimal overloads below work the same way.
            _dicVariables.Add(key.ToLowerInvariant(), (string x) => string.Format(this.GetValueFormat(x)!, value));
        }

        public void SetValue(string key, long value)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            if (this._dicVariables.ContainsKey(key.ToLowerInvariant()))
            {
                throw new ArgumentException("Der Schlüssel " + key + " ist bereits vorhanden.", nameof(key));
            }
            _dicVariables.Add(key.ToLowerInvariant(), (string x) => string.Format(this.GetValueFormat(x)!, value));
        }

        public void SetValue(string key, float value)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            if (this._dicVariables.ContainsKey(key.ToLowerInvariant()))
            {
                throw new ArgumentException("Der Schlüssel " + key + " ist bereits vorhanden.", nameof(key));
            }
            _dicVariables.Add(key.ToLowerInvariant(), (string x) => string.Format(this.GetValueFormat(x)!, value));
        }

        public void SetValue(string key, double value)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            if (this._dicVariables.ContainsKey(key.ToLowerInvariant()))
            {
                throw new ArgumentException("Der Schlüssel " + key + " ist bereits vorhanden.", nameof(key));
            }
            _dicVariables.Add(key.ToLowerInvariant(), (string x) => string.Format(this.GetValueFormat(x)!, value));
        }

        public void SetValue(string key, decimal value)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            if (this._dicVariables.ContainsKey(key.ToLowerInvariant()))
            {
                throw new ArgumentException("Der Schlüssel " + key + " ist bereits vorhanden.", nameof(key));
            }
            _dicVariables.Add(key.ToLowerInvariant(), (string x) => string.Format(this.GetValueFormat(x)!, value));
        }

        public void SetValue(string key, DateTime value)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            if (this._dicVariables.ContainsKey(key.ToLowerInvariant()))
            {
                throw new ArgumentException("Der Schlüssel " + key + " ist bereits vorhanden.", nameof(key));
            }
            // A placeholder such as %key:dd.MM.yyyy% formats with "{0:dd.MM.yyyy}"; without a
            // format the culture's default date and time text appears.
            _dicVariables.Add(key.ToLowerInvariant(), (string x) => string.Format(this.GetValueFormat(x)!, value));
        }

        /// <summary>
        /// Turns the placeholder's format segment into a composite pattern: "N2" becomes "{0:N2}",
        /// and null, empty or blank input gives plain "{0}".
        /// </summary>
        private string GetValueFormat(string format)
        {
            if (!string.IsNullOrWhiteSpace(format))
            {
                return "{0:" + format + "}";
            }
            return "{0}";
        }

        /// <summary>
        /// Returns true only for keys set earlier; on false, formatted stays null and the parser
        /// moves on to the next provider.
        /// </summary>
        public bool ParseVariable(string variable, string format, int rowIndex, int colIndex, out string formatted)
        {
            if (variable == null)
            {
                throw new ArgumentNullException(nameof(variable));
            }
            formatted = null;
            if (!this._dicVariables.ContainsKey(variable.ToLowerInvariant()))
            {
                return false;
            }
            formatted = this._dicVariables[variable.ToLowerInvariant()](format);
            return true;
        }

        /// <summary>
        /// Single values have no aggregates, so every %key:format:aggregate% placeholder falls
        /// through to other providers.
        /// </summary>
        public bool ParseAggregateVariable(string variable, string format, string aggreate, out string formatted)
        {
            formatted = null;
            return false;
        }

        /// <summary>
        /// Only keys set with the bool overload count as predicates; a string or number key returns
        /// false here even though it resolves as a variable.
        /// </summary>
        public bool ParsePredicate(string predicate, out bool result)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException(nameof(predicate));
            }
            result = false;
            if (!this._dicPredicates.ContainsKey(predicate.ToLowerInvariant()))
            {
                return false;
            }
            result = this._dicPredicates[predicate.ToLowerInvariant()];
            return true;
        }
    }

}
