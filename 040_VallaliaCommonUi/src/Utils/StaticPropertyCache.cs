/*
 * Keeps typed side values for each DependencyObject under string names, outside the WPF property
 * system. Each value is stored together with the type argument used to store it. GetProp seeds an
 * absent name with its default, and SetProp writes a value. ClearProp removes a name and drops the
 * object's dictionary once no names remain.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Vallalia.Common.Ui.Utils
{
    /// <summary>
    /// Provides a static property cache for single types dependency objects.
    /// </summary>
    internal static class StaticPropertyCache
    {
        /// <summary>
        /// Keyed weakly by the object instance. An object's entry stays here until ClearProp removes its
        /// last property or the object is collected.
        /// </summary>
        private static readonly
            ConditionalWeakTable<DependencyObject, Dictionary<string, (Type, object)>> Cache = new ConditionalWeakTable<DependencyObject,
                Dictionary<string, (Type, object)>>();

        /// <summary>
        /// Reading an absent name stores the default. Later reads then return that first default
        /// even when a different defaultValue is passed, until SetProp or a type mismatch replaces
        /// it.
        /// </summary>
        public static T GetProp<T>(this DependencyObject dependencyObject, string propertyName, T defaultValue)
        {
            if (!Cache.TryGetValue(dependencyObject, out var propertyDictionary))
            {
                propertyDictionary = new Dictionary<string, (Type, object)> {{propertyName, (typeof(T), defaultValue)}};
                Cache.Add(dependencyObject, propertyDictionary);
                return defaultValue;
            }

            if (!propertyDictionary.TryGetValue(propertyName, out var propertyValue))
            {
                propertyDictionary[propertyName] = (typeof(T), defaultValue);
                return defaultValue;
            }

            // Compatibility is judged on the stored type argument, not on the runtime value. A
            // value stored through SetProp<string> reads back through GetProp<object>, while
            // GetProp<int> on the same name replaces it with the int default.
            if (typeof(T).IsAssignableFrom(propertyValue.Item1))
            {
                return (T) propertyValue.Item2;
            }

            // Wenn der Wert einen anderen Typ hat -> neuen Wert anlegen
            propertyDictionary[propertyName] = (typeof(T), defaultValue);
            return defaultValue;
        }

        /// <summary>
        /// Unlike GetProp, a type conflict here throws instead of replacing. After
        /// SetProp&lt;object&gt;, a call to SetProp&lt;string&gt; on the same name fails because
        /// string is not assignable from object; the reverse order succeeds.
        /// </summary>
        public static void SetProp<T>(this DependencyObject dependencyObject, string propertyName, T value)
        {
            if (!Cache.TryGetValue(dependencyObject, out var propertyDictionary))
            {
                propertyDictionary = new Dictionary<string, (Type, object)> {{propertyName, (typeof(T), value)}};
                Cache.Add(dependencyObject, propertyDictionary);
                return;
            }

            if (!propertyDictionary.TryGetValue(propertyName, out var propertyValue))
            {
                propertyDictionary[propertyName] = (typeof(T), value);
                return;
            }

            if (!typeof(T).IsAssignableFrom(propertyValue.Item1))
            {
                throw new ArgumentException("Bisheriger Wert vom Typ " + propertyValue.Item1.Name + " kann nicht mit " + typeof(T).Name + " überschrieben werden.", nameof(value));
            }
            // The stored type becomes T. This can widen it, for example from string to object,
            // which changes what later calls accept.
            propertyDictionary[propertyName] = (typeof(T), value);
        }

        public static void ClearProp(this DependencyObject dependencyObject, string propertyName)
        {
            if (!Cache.TryGetValue(dependencyObject, out var propertyDictionary))
            {
                return;
            }

            propertyDictionary.Remove(propertyName);
            // Removing the emptied dictionary frees the object's table entry, and a later GetProp
            // or SetProp recreates it through its first branch.
            if (propertyDictionary.Count == 0)
            {
                Cache.Remove(dependencyObject);
            }
        }
    }
}
