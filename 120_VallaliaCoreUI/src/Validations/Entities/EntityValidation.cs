using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace Vallalia.Core.UI.Validations.Entities
{
    /// <summary>
    /// Base for per-property checks of TEntity. A subclass method counts as a check only when its
    /// name equals a property name of TEntity or of one of its interfaces. It must have the form
    /// IEnumerable&lt;ValidationResult&gt; Name(TEntity entity, object value), otherwise
    /// construction throws.
    /// </summary>
    public abstract class EntityValidation<TEntity> : IEntityValidation<TEntity>
        where TEntity : class
    {
        /// <inheritdoc cref="IEntityValidation.GetEntityType" />
        public System.Type GetEntityType => typeof(TEntity);

        /// <inheritdoc cref="IEntityValidation.DataContext" />
        public object DataContext { get; }

        /// <summary>
        ///     Mapt die Property möglicher Standardvalidierungen auf eine Validationsmethode (je Parameter des zu
        ///     validierenden Entitytypen).
        /// </summary>
        /// <remarks>
        /// Die Liste wird im Konstruktor automagisch aus den unterliegenden Methoden-Signaturen gefüllt.
        /// </remarks>
        private readonly Dictionary<string, System.Func<TEntity, object?, IEnumerable<ValidationResult>>> _actionMapEntityWithValue = new();

        /// <inheritdoc />
        public EntityValidation(object dataContext)
        {
            DataContext = dataContext;

            // Interface properties are included, so a check can target a property declared only on
            // an interface of TEntity.
            List<string> properties = GetAllProperties(GetEntityType);
            // Only public methods are scanned, since GetMethods() without flags returns public
            // ones. A non-public method named like a property is silently ignored. Property
            // accessors such as get_Name are excluded by IsSpecialName.
            foreach (var methodInfo in GetType().GetMethods().Where(x => x.DeclaringType != typeof(object) && !x.IsSpecialName))
            {
                // Any public method whose name matches a property must have the exact signature. A
                // helper overload with the same name makes the constructor throw.
                if (properties.Any(x => x == methodInfo.Name))
                {
                    string errorMessage = $"Die Methode hat nicht die korrekte Signatur: IEnumerable<ValidationResult> Name({typeof(TEntity).Name} entity, object value)";
                    // The types must match exactly. A first parameter of a base type of TEntity,
                    // or a typed value parameter, is rejected.
                    if (methodInfo.GetParameters().Length == 2)
                        if (methodInfo.ReturnType == typeof(IEnumerable<ValidationResult>) && methodInfo.GetParameters()[0].ParameterType == typeof(TEntity) &&
                            methodInfo.GetParameters()[1].ParameterType == typeof(object))
                            _actionMapEntityWithValue[methodInfo.Name] =
                                (entity, value) => (IEnumerable<ValidationResult>)methodInfo.Invoke(this, new[] { entity, value });
                        else
                            throw new InvalidOperationException(errorMessage);
                    else
                        throw new InvalidOperationException(errorMessage);
                }
            }
        }

        /// <inheritdoc cref="IEntityValidation.Invoke(object)" />
        public IEnumerable<ValidationResult> Invoke(object entity)
        {
            // A null entity also ends up here, because the pattern test fails for null. It throws
            // InvalidCastException rather than ArgumentNullException.
            if (entity is TEntity typedEntity)
                return Invoke(typedEntity);
            throw new InvalidCastException("Entity-Type is not correct.");
        }

        /// <summary>
        ///     Prüft alle Properties der Entity (wenn kein Property als Parameter angeben wird).
        /// </summary>
        /// <param name="entity">Entity, welche geprüft werden soll (darf nicht null sein).</param>
        /// <returns>Eine Liste mit ggf. enthaltenen <see cref="ValidationResult" />en.</returns>
        /// <exception cref="ArgumentNullException">Entity darf nicht null sein.</exception>
        /// <remarks>
        ///     Werden mehrere Rückgaben enthalten, wenn mehrere Properties der <paramref name="entity" /> geprüft werden.
        /// </remarks>
        public IEnumerable<ValidationResult> Invoke(TEntity entity)
        {
            var results = new List<ValidationResult>();

            if (entity is null)
                throw new ArgumentNullException(nameof(entity));

            // Runs every registered check and collects all results. Dictionary order decides the
            // order of the results, so callers should not depend on it.
            foreach (var keyValuePair in _actionMapEntityWithValue)
                results.AddRange(keyValuePair.Value.Invoke(entity, entity.GetPropertyValue(keyValuePair.Key)));

            return results;
        }

        public IEnumerable<ValidationResult> Invoke(object entity, string propertyName)
        {
            // A wrong entity type becomes null through "as", so it surfaces as
            // ArgumentNullException, not as a cast error.
            return Invoke(entity as TEntity, propertyName);
        }

        public IEnumerable<ValidationResult> Invoke(TEntity entity, string propertyName)
        {
            if (entity is null)
                throw new ArgumentNullException(nameof(entity));


            if (string.IsNullOrEmpty(propertyName))
                throw new ArgumentNullException(nameof(propertyName));

            // A property without a check yields an empty result, not an error. This also applies
            // to names that are not properties at all.
            if (_actionMapEntityWithValue.ContainsKey(propertyName))
                return _actionMapEntityWithValue[propertyName].Invoke(entity, entity.GetPropertyValue(propertyName));

            return Enumerable.Empty<ValidationResult>();
        }

        public IEnumerable<ValidationResult> Invoke(object entity, string propertyName, object propertyValue)
        {
            return Invoke(entity as TEntity, propertyName, propertyValue);
        }

        /// <summary>
        /// Validates a proposed value before it is assigned. The value is passed through instead of
        /// being read from the entity.
        /// </summary>
        public IEnumerable<ValidationResult> Invoke(TEntity entity, string propertyName, object propertyValue)
        {
            if (entity is null)
                throw new ArgumentNullException(nameof(entity));

            if (string.IsNullOrEmpty(propertyName))
                throw new ArgumentNullException(nameof(propertyName));

            if (_actionMapEntityWithValue.ContainsKey(propertyName))
                return _actionMapEntityWithValue[propertyName].Invoke(entity, propertyValue);

            return Enumerable.Empty<ValidationResult>();
        }

        /// <summary>
        ///     Hilfsmethode bei der Prüfung von Regeln, wo eine Ungültigkeit als Resultat geliefert wird im Gegensatz
        ///     zu einer positiven Prüfung.
        /// </summary>
        /// <param name="isNotValidFunc">Methode, welche im Validationsfehlerfall true liefern.</param>
        /// <param name="errorMessage">Fehlermeldung, welche im Validationsfehlerfall zurückgegeben wird.</param>
        /// <param name="propertyNames">Properties, auf welche sich der Fehler bezieht.</param>
        /// <returns>Ein einzelnes Resultat, wenn die Regel nicht erfüllt wird.</returns>
        protected IEnumerable<ValidationResult> ValidateProperty(Func<bool> isNotValidFunc, string errorMessage, params string[] propertyNames)
        {
            // The func returns true when the rule is broken. With no propertyNames, the result is
            // bound to no member.
            if (isNotValidFunc.Invoke())
                return new[] { new ValidationResult(errorMessage, propertyNames) };
            return Enumerable.Empty<ValidationResult>();
        }

        private List<string> GetAllProperties(System.Type type)
        {
            List<string> properties = GetPropertiesFromType(type);
            List<System.Type> interfaces = type.GetInterfaces().ToList();
            foreach (var iface in interfaces)
            {
                List<string> interfaceProperties = GetPropertiesFromType(iface);
                properties.AddRange(interfaceProperties);
            }

            // Distinct removes names that occur both on the class and on its interfaces. Example:
            // "Id" on the class and on IEntity appears once.
            return properties.Distinct().ToList();
        }

        private List<string> GetPropertiesFromType(System.Type type)
        {
            return type.GetProperties().Where(x => x.MemberType == MemberTypes.Property).Select(x => x.Name).ToList();
        }
    }
}
