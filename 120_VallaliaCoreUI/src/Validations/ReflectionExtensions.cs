/*
 * Reflection helpers for validation: one reads a public property value by exact name, the others
 * find which interfaces of an entity's type derive from a given restriction interface and turn
 * them into property names to validate. HasRestrictionInterface and GetPropertiesToValidate both
 * depend on GetImplementedInterfaces, so its matching rules decide what gets validated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Vallalia.Core.UI.Validations
{
    /// <summary>
    /// erweitert reflection casting
    /// </summary>
    internal static class ReflectionExtensions
    {
        /// <summary>
        /// liest den Wert einer Property aus und gibt sie weiter. Wenn der übergebene Parameter <paramref name="entity"/> leer ist, wird die Exception 
        /// <see cref="ArgumentNullException"/> geworfen.
        /// </summary>
        /// <param name="propertyName">Name der Property</param>
        internal static object GetPropertyValue(this object entity, string propertyName) {
            if (entity == null) throw new ArgumentNullException(nameof(entity));
            if (string.IsNullOrEmpty(propertyName)) throw new ArgumentNullException(nameof(propertyName));
            var type = entity.GetType();
            var properties = type.GetProperties();
            foreach (var propertyInfo in properties) {
                // The name must match exactly, case included, and the first match wins; null is
                // returned both when no property matches and when the value is null.
                if (propertyInfo.Name == propertyName) {
                    return propertyInfo.GetValue(entity);
                }
            }
            return null;
        }
        /// <summary>
        /// liest die Properties eines Typen aus
        /// </summary>
        internal static IEnumerable<PropertyInfo> GetProperties(this Type type) {
            // Here type.GetProperties() binds to Type's own instance method, not this extension,
            // so it returns public instance properties, which all pass the filter.
            return type.GetProperties().Where(x => x.MemberType == MemberTypes.Property);
        }

        /// <summary>
        /// liest alle Properties aus, die mit dem TRestrictedInterface implementiert werden.
        /// </summary>
        internal static IEnumerable<string> GetPropertiesToValidate<TRestrictedValidation>(
            this Validations.Entities.IValidationBindable entity) {
            // As an iterator, this check and the interface search run only when enumerated; a null
            // entity yields nothing.
            if (entity != null) {
                var allTypesWithImplementedRestrictedInterfaces = GetImplementedInterfaces(entity.GetType(), typeof(TRestrictedValidation));
                if(allTypesWithImplementedRestrictedInterfaces?.Count > 0) {
                    // On an interface, reflection lists only properties it declares itself, so one
                    // name can appear more than once.
                    var properties = allTypesWithImplementedRestrictedInterfaces.SelectMany(x => x.GetProperties()).ToList();
                    foreach (var property in properties)
                        yield return property.Name;
                }
            }
        }

        /// <summary>
        /// prüft, ob das TRestrictedInterface implementiert wird.
        /// </summary>
        internal static bool HasRestrictionInterface<TRestrictedValidation>(this Validations.Entities.IValidationBindable entity) {
            if (entity != null) {
                return GetImplementedInterfaces(entity.GetType(), typeof(TRestrictedValidation)).Any();
            }
            return false;
        }

        internal static List<Type> GetImplementedInterfaces(Type rootType, Type implementedInterface) {
            List<Type> interfaces = new List<Type>();

            // Example: a class implementing IA, with IA : IB and IB : R, lists IA, IB, R; from IA
            // only IB is kept because IB lists R, and R is then appended because a name match
            // suffices.
            foreach (var myType in rootType.GetInterfaces())
                interfaces.AddRange(GetImplementedImplementedInterfacesWithoutOwnInterface(myType, implementedInterface));
            if(!interfaces.Contains(implementedInterface) && rootType.GetInterfaces().Any(x => x.Name == implementedInterface.Name))
            {
            interfaces.Add(implementedInterface);
            }
            return interfaces;
        }

        private static List<Type> GetImplementedImplementedInterfacesWithoutOwnInterface(Type rootType, Type implementedInterface) {
            return rootType.GetInterfaces().Where(mytype => mytype.GetInterfaces().Contains(implementedInterface)).ToList();
        }

    }
}
