/*
 * Field validation reads the DataAnnotations ValidationAttribute instances declared on an entity's
 * properties, runs them against property values and writes the failures into the entity through
 * ClearFieldValidationErrors and SetFieldValidationErrors. Every public method first calls
 * InitFieldValidationMap for the entity's runtime type, which rebuilds the shared
 * _fieldValidationMap. ValidateInternal then reads that map to evaluate one property. Whole-entity
 * validation walks GetChildModels recursively. Restricted validation narrows the checked
 * properties and children to those returned by GetPropertiesToValidate for the restriction type.
 */
using Vallalia.Core.UI.Validations.Entities;
using Vallalia.Core.UI.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Security;
using System.Reflection;

namespace Vallalia.Core.UI.Validations.Services
{
    /// <summary>
    /// <see cref="IFieldValidationService"/>
    /// </summary>
    public sealed class FieldValidationService : IFieldValidationService
    {
        /// <summary>
        /// Maps property name to its validation attributes for the type most recently passed to
        /// InitFieldValidationMap; it is replaced on every call, so ValidateInternal must only run
        /// after the map was built for the same entity type.
        /// </summary>
        private Dictionary<string, List<ValidationAttribute>> _fieldValidationMap = null;

        /// <summary>
        /// Führt die Feld-Validierung für eine <paramref name="entity"/> aus und erzeugt die Fehlermeldungen der Eigenschaft <paramref name="propertyName"/>.
        /// </summary>
        /// <param name="entity">Entität.</param>
        /// <param name="propertyName">Name der Eigenschaft.</param>
        /// <param name="propertyValue">Wert der Eigenschaft.</param>
        public void Validate(IValidationBindable entity, string propertyName, object propertyValue)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            if (propertyName == null)
                throw new ArgumentNullException(nameof(propertyName));

            // If propertyName has no attributes, ValidateInternal yields an empty list, so the
            // clear below still removes any existing errors for that property.
            InitFieldValidationMap(entity.GetType());

            var validationErrors = new List<ValidationResult>();
            validationErrors.AddRange(ValidateInternal(entity, propertyName, propertyValue));

            entity.ClearFieldValidationErrors(propertyName);
            entity.SetFieldValidationErrors(validationErrors);
        }

        /// <summary>
        /// Führt die Feld-Validierung für eine <paramref name="entity"/> aus und erzeugt die Fehlermeldungen der Eigenschaft <paramref name="propertyName"/>.
        /// </summary>
        /// <param name="entity">Entität.</param>
        /// <param name="propertyName">Name der Eigenschaft.</param>
        public void Validate(IValidationBindable entity, string propertyName)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            if (propertyName == null)
                throw new ArgumentNullException(nameof(propertyName));

            InitFieldValidationMap(entity.GetType());

            // Unlike the overload with a value, a property without attributes leaves its existing
            // field errors untouched, because nothing is cleared here.
            if (_fieldValidationMap.ContainsKey(propertyName))
            {
                var validationErrors = new List<ValidationResult>();

                foreach (ValidationAttribute attribute in _fieldValidationMap[propertyName])
                {
                    // The value is read from the entity itself rather than passed in, and it is
                    // read again for each attribute.
                    var value = entity.GetPropertyValue(propertyName);

                    // Same exclusion as in ValidateInternal: MaxLength is not applied to bool,
                    // char or SecureString values.
                    if (attribute is MaxLengthAttribute && (value is bool || value is char || value is SecureString))
                    {
                        continue;
                    }

                    if (!attribute.IsValid(value))
                    {
                        // The ValidationContext carries MemberName so the resulting
                        // ValidationResult is tied to this property.
                        validationErrors.Add(attribute.GetValidationResult(value, new ValidationContext(entity) { MemberName = propertyName }));
                    }
                }

                entity.ClearFieldValidationErrors(propertyName);
                entity.SetFieldValidationErrors(validationErrors);
            }
        }

        /// <summary>
        /// Führt die Feld-Validierung für alle Eigenschaften der <paramref name="entity"/> aus und erzeugt die Fehlermeldungen dazu.
        /// </summary>
        /// <param name="entity">Entität.</param>
        /// <param name="withChildren">Gibt an ob die Validierung rekursiv für alle Child-Entitäten ausgeführt werden soll.</param>
        public void Validate(IValidationBindable entity, bool withChildren = true)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            Type type = entity.GetType();

            InitFieldValidationMap(type);

            var validationErrors = new List<ValidationResult>();

            // Every key comes from a property found by reflection on this type, so
            // type.GetProperty resolves each name.
            foreach (string propertyName in _fieldValidationMap.Keys)
            {
                validationErrors.AddRange(ValidateInternal(entity, propertyName, type.GetProperty(propertyName).GetValue(entity)));
            }

            // All field errors of this entity are cleared at once and replaced by the collected
            // list, unlike the per-property clearing in the restricted path.
            entity.ClearFieldValidationErrors();
            entity.SetFieldValidationErrors(validationErrors);

            // Direct children are handled by ValidateWithoutResetFieldErrors, which adds errors
            // without clearing first; deeper levels go through this method again and do clear.
            if (withChildren)
            {
                foreach (IBindable childEntity in entity.GetChildModels())
                {
                    if (childEntity is IValidationBindable childModel)
                        ValidateWithoutResetFieldErrors(childModel);
                }
            }
        }

        /// <summary>
        /// Führt die einschränkende Feldvalidierung der Entität aus.
        /// </summary>
        public void ValidateWithRestriction<TRestrictedValidation>(IValidationBindable entity, bool withChildren = true)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            Type type = entity.GetType();
            InitFieldValidationMap(type);

            var properties = entity.GetPropertiesToValidate<TRestrictedValidation>().ToList();
            // An empty restriction list selects every mapped property; e.g. properties ["Name"]
            // with map keys Name and Age checks only Name, while properties [] checks Name and
            // Age. Names without attributes are ignored because only map keys are enumerated.
            var validationPropertiesToExecute = _fieldValidationMap.Keys.Where(x => properties.Any(y => y == x) || properties.Count == 0);

            // Each property is cleared and set on its own, so errors of properties outside the
            // restriction stay as they were.
            foreach (string propertyName in validationPropertiesToExecute)
            {
                var validationErrors = ValidateInternal(entity, propertyName, type.GetProperty(propertyName).GetValue(entity));
                entity.ClearFieldValidationErrors(propertyName);
                entity.SetFieldValidationErrors(validationErrors);
            }

            // Children are visited unless the entity is an IRestrictedValidationBase whose
            // IsRestrictedValidatingChildren is false.
            if (withChildren && (!(entity is IRestrictedValidationBase) || (entity is IRestrictedValidationBase basedValidationEntity && basedValidationEntity.IsRestrictedValidatingChildren)))
            {
                // An entity that implements the restriction interface but yields no properties
                // stops recursion here; entities without the interface always recurse.
                if (!entity.HasRestrictionInterface<TRestrictedValidation>() || properties.Any())
                {
                    ValidateChildrenEntityWithRestriction<TRestrictedValidation>(entity, properties);
                }
            }
        }

        /// <summary>
        /// Validiert die Kind-Elemente einer Entität mit dem Parameter <paramref name="properties"/>.
        /// </summary>
        private void ValidateChildrenEntityWithRestriction<TRestrictedValidation>(IValidationBindable entity, IList<string> properties)
        {
            foreach (IBindable childEntity in entity.GetChildModels())
            {
                if (properties.Count > 0) // Wenn es restriktive Properties gibt, so sind nur die Kindeigenschaften zu validieren die in properties enthalten sind.
                {
                    // Reads the current value of every restricted property of the parent; this
                    // happens inside the child loop, so it repeats once per child model.
                    var propertyValues = properties.Select(x => entity.GetPropertyValue(x)).ToList();

                    foreach (var propertyValue in propertyValues)
                    {
                        // Collection-valued restricted properties have each IValidationBindable
                        // item validated with the same restriction.
                        if (propertyValue is IEnumerable<object> objectEnumerables)
                        {
                            foreach (var objectEnumerable in objectEnumerables)
                            {
                                if (objectEnumerable is IValidationBindable objectEnumerableBindables)
                                    ValidateWithRestriction<TRestrictedValidation>(objectEnumerableBindables, true);
                            }
                        }
                    }

                    // A child is validated only if it is the same object as one of the restricted
                    // property values; e.g. with properties ["Address"], a child that is the
                    // Address instance is validated, any other child is skipped.
                    if (!propertyValues.Any(x => x != null && childEntity != null && x == childEntity && x.GetType() == childEntity.GetType()))
                    {
                        continue;
                    }
                }

                if (childEntity is IValidationBindable childModel)
                    ValidateWithRestriction<TRestrictedValidation>(childModel, true);
            }
        }

        /// <summary>
        /// Adds this entity's field errors on top of those already present, then validates each
        /// child through Validate, which clears before setting.
        /// </summary>
        private void ValidateWithoutResetFieldErrors(IValidationBindable entity)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            Type type = entity.GetType();

            var validationErrors = new List<ValidationResult>();

            InitFieldValidationMap(type);

            foreach (string propertyName in _fieldValidationMap.Keys)
            {
                validationErrors.AddRange(ValidateInternal(entity, propertyName, type.GetProperty(propertyName).GetValue(entity)));
            }

            entity.SetFieldValidationErrors(validationErrors);

            foreach (IBindable childEntity in entity.GetChildModels())
            {
                if (childEntity is IValidationBindable childModel)
                    Validate(childModel, true);
            }
        }

        /// <summary>
        /// Erzeug die internen Feldattribute.
        /// </summary>
        /// <param name="entityType">Typ der Entität.</param>
        private void InitFieldValidationMap(Type entityType)
        {
            // A new map is built on each call, so attributes are never cached across calls or
            // types.
            _fieldValidationMap = new Dictionary<string, List<ValidationAttribute>>();

            // Only properties with at least one ValidationAttribute, including inherited ones
            // because of the true flag, become keys.
            foreach (PropertyInfo propertyInfo in entityType.GetProperties().Where(p => p.GetCustomAttributes<ValidationAttribute>(true).Any()))
            {
                _fieldValidationMap[propertyInfo.Name] = new List<ValidationAttribute>();

                foreach (ValidationAttribute attribute in propertyInfo.GetCustomAttributes<ValidationAttribute>(true))
                {
                    _fieldValidationMap[propertyInfo.Name].Add(attribute);
                }
            }
        }

        /// <summary>
        /// Führt die Feld-Validierung der Eigenschaft <paramref name="propertyName"/> für die <paramref name="entity"/> aus und gibt die Fehlermeldungen zurück.
        /// </summary>
        /// <param name="entity">Entität.</param>
        /// <param name="propertyName">Name der Eigenschaft.</param>
        /// <param name="propertyValue">Wert der Eigenschaft.</param>
        private IEnumerable<ValidationResult> ValidateInternal(IValidationBindable entity, string propertyName, object propertyValue)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            if (_fieldValidationMap.ContainsKey(propertyName))
            {
                List<ValidationResult> validationResults = new List<ValidationResult>();

                foreach (ValidationAttribute attribute in _fieldValidationMap[propertyName])
                {
                    if (attribute is MaxLengthAttribute && (propertyValue is bool || propertyValue is char || propertyValue is SecureString))
                    {
                        // no valid field - MaxLengthAttrib only should be validate with nullable simple-types
                        continue;
                    }

                    // A ValidationResult is created only for attributes whose check fails.
                    if (!attribute.IsValid(propertyValue))
                    {
                        validationResults.Add(attribute.GetValidationResult(propertyValue, new ValidationContext(entity) { MemberName = propertyName }));
                    }
                }

                return validationResults;
            }

            // Properties without attributes produce no errors.
            return new List<ValidationResult>();
        }
    }
}
