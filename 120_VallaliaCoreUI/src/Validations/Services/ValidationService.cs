using Vallalia.Core.UI.Extensions;
using Vallalia.Core.UI.Validations.Entities;
using Vallalia.Core.UI.ViewModels;
using System;

namespace Vallalia.Core.UI.Validations.Services
{
    /// <summary>
    /// <see cref="IValidationService"/>
    /// </summary>
    public sealed class ValidationService : IValidationService, IDisposable
    {
        private IFieldValidationService _fieldValidationService;
        private IEntityValidationService _entityValidationService;
        private IWarningValidationService _warningValidationService;

        /// <summary>
        /// Initialisiert einen neuen Dienst für Feld-, Entitäts und Warnungs Validierung.
        /// </summary>
        public ValidationService(IFieldValidationService fieldValidationService, Func<object, IEntityValidationService> entityValidationService, Func<object, IWarningValidationService> warningValidationService, object dataContext)
        {
            // Any of the three services may be null; every method below skips the ones that are
            // missing.
            _fieldValidationService = fieldValidationService;
            // Each factory is called once with the data context; a null factory leaves that
            // service null.
            _entityValidationService = entityValidationService?.Invoke(dataContext);
            _warningValidationService = warningValidationService?.Invoke(dataContext);
        }

        /// <summary>
        /// Initialisiert einen neuen Dienst für Feld-, Entitäts und Warnungs Validierung.
        /// </summary>
        public ValidationService(IFieldValidationService fieldValidationService, IEntityValidationService entityValidationService, IWarningValidationService warningValidationService)
        {
            _fieldValidationService = fieldValidationService;
            _entityValidationService = entityValidationService;
            _warningValidationService = warningValidationService;
        }

        /// <summary>
        /// Führt die Entitäts-Validierung, die Feld-Validierung und die Warnungs-Validierung für eine <paramref name="entity"/> aus
        /// und erzeugt die Fehlermeldungen und Warnungen des konfigurierten Namespaces <paramref name="propertyName"/>.
        /// </summary>
        /// <param name="entity">Entität.</param>
        /// <param name="propertyName">Name der Eigenschaft.</param>
        /// <param name="propertyValue">Wert der Eigenschaft.</param>
        public void Validate(IValidationBindable entity, string propertyName, object propertyValue)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            // Field errors come first, then entity errors, then warnings; each service clears and
            // sets only its own kind of messages.
            _fieldValidationService?.Validate(entity, propertyName, propertyValue);
            _entityValidationService?.Validate(entity, propertyName, propertyValue);
            _warningValidationService?.Validate(entity, propertyName, propertyValue);
        }

        /// <summary>
        /// Führt die Entitäts-Validierung, die Feld-Validierung und die Warnungs-Validierung für eine <paramref name="entity"/> aus
        /// und erzeugt die Fehlermeldungen und Warnungen des konfigurierten Namespaces <paramref name="propertyName"/>.
        /// </summary>
        /// <param name="entity">Entität.</param>
        /// <param name="propertyName">Name der Eigenschaft.</param>
        /// <param name="propertyValue">Wert der Eigenschaft.</param>
        /// <param name="dataContext">Kontext des Datenzugriffs.</param>
        public void Validate(IValidationBindable entity, string propertyName, object propertyValue, object dataContext)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            // The dataContext argument is not used; the services keep the context they were built
            // with.
            _fieldValidationService?.Validate(entity, propertyName, propertyValue);
            _entityValidationService?.Validate(entity, propertyName, propertyValue);
            _warningValidationService?.Validate(entity, propertyName, propertyValue);
        }

        /// <summary>
        /// Führt die Entitäts-Validierung, die Feld-Validierung und die Warnungs-Validierung für eine <paramref name="entity"/> aus
        /// und erzeugt die Fehlermeldungen und Warnungen des konfigurierten Namespaces <paramref name="propertyName"/>.
        /// </summary>
        /// <param name="entity">Entität.</param>
        /// <param name="propertyName">Name der Eigenschaft.</param>
        public void Validate(IValidationBindable entity, string propertyName)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            // A null property name passes through to the services, where the field and warning
            // services throw ArgumentNullException.
            Validate(entity, propertyName, entity.GetPropertyValue(propertyName));
        }

        /// <summary>
        /// Führt die Entitäts-Validierung, die Feld-Validierung und die Warnungs-Validierung für eine <paramref name="entity"/> aus
        /// und erzeugt die Fehlermeldungen und Warnungen der gesamtern Eigenschaften.
        /// </summary>
        /// <param name="entity">Entität.</param>
        /// <param name="withChildren">Gibt an ob die Validierung rekursiv für alle Child-Entitäten ausgeführt werden soll.</param>
        public void Validate(IValidationBindable entity, bool withChildren = true)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            // Each service walks the children itself, so withChildren is handled three times, once
            // per kind of message.
            _fieldValidationService?.Validate(entity, withChildren);
            _entityValidationService?.Validate(entity, withChildren);
            _warningValidationService?.Validate(entity, withChildren);
        }

        /// <summary>
        /// Führt die Entitäts-Validierung, die Feld-Validierung und die Warnungs-Validierung für eine <paramref name="entity"/> aus
        /// und erzeugt die Fehlermeldungen und Warnungen der gesamtern Eigenschaften.
        /// </summary>
        /// <param name="entity">Entität.</param>
        /// <param name="dataContext">Kontext des Datenzugriffs.</param>
        /// <param name="withChildren">Gibt an ob die Validierung rekursiv für alle Child-Entitäten ausgeführt werden soll.</param>
        public void Validate(IValidationBindable entity, object dataContext, bool withChildren = true)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            // Same as the overload without a context; dataContext is not used.
            _fieldValidationService?.Validate(entity, withChildren);
            _entityValidationService?.Validate(entity, withChildren);
            _warningValidationService?.Validate(entity, withChildren);
        }

        /// <summary>
        /// Führt die einschränkende Feldvalidierung der Entität aus.
        /// </summary>
        public void ValidateWithRestriction<TRestrictedValidation>(IValidationBindable entity, bool withChildren = true)
        {
            // Passes null as the context; the overload below does not read it.
            ValidateWithRestriction<TRestrictedValidation>(entity, null, withChildren);
        }

        /// <summary>
        /// Führt die einschränkende Feldvalidierung der Entität aus.
        /// </summary>
        public void ValidateWithRestriction<TRestrictedValidation>(IValidationBindable entity, object dataContext, bool withChildren = true)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            _fieldValidationService?.ValidateWithRestriction<TRestrictedValidation>(entity, withChildren);
            _entityValidationService?.ValidateWithRestriction<TRestrictedValidation>(entity, withChildren);
            _warningValidationService?.ValidateWithRestriction<TRestrictedValidation>(entity, withChildren);
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            // Only drops the references and disposes nothing; calls after this do nothing because
            // of the null checks.
            _fieldValidationService = null;
            _entityValidationService = null;
            _warningValidationService = null;
        }
    }
}
