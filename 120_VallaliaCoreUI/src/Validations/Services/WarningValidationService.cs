using Vallalia.Core.UI.Validations.Entities;
using Vallalia.Core.UI.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Core.UI.Validations.Services
{
  /// <summary>
  /// <see cref="IWarningValidationService"/>
  /// </summary>
  public sealed class WarningValidationService : IWarningValidationService
  {
    /// <summary>
    /// Keyed by simple entity type name, like the entity service; a name clash in different
    /// namespaces throws at construction.
    /// </summary>
    private readonly Dictionary<string, IWarningValidation> _warningValidations = new Dictionary<string, IWarningValidation>();

    /// <summary>
    /// Initialisiert einen neuen Dienst für Warnungs Validierungen.
    /// </summary>
    /// <param name="entity">Dictonary, das aus einem Namespace und einem Typ von IWarningValidation besteht.</param>
    /// <param name="dataContext">Kontext des Datenzugriffs auf einzelne Namenspaces für die Entitäten.</param>
    public WarningValidationService(IWarningValidationDictionary entity, object dataContext)
    {
      if (entity == null)
        throw new ArgumentNullException(nameof(entity));

      GenerateWarningValidations(entity, dataContext);
    }

    /// <summary>
    /// Führt die Warnungs-Validierung für eine <paramref name="entity"/> aus und erzeugt die Warnungen des definierten Namespaces <paramref name="propertyName"/>.
    /// </summary>
    /// <param name="entity">Entität.</param>
    /// <param name="propertyName">Name der Eigenschaft.</param>
    /// <param name="propertyValue">Wert der Eigenschaft.</param>
    public void Validate(IValidationBindable entity, string propertyName, object propertyValue)
    {
      if (propertyName == null)
        throw new ArgumentNullException(nameof(propertyName));

      // Unlike the entity service, a null entity is caught only in ValidateInternal.
      ValidateInternal(entity, false, propertyName, propertyValue, false);
    }

    /// <summary>
    /// Führt die Warnungs-Validierung für eine <paramref name="entity"/> aus und erzeugt die Warnungen des definierten Namespaces <paramref name="propertyName"/>.
    /// </summary>
    /// <param name="entity">Entität.</param>
    /// <param name="propertyName">Name der Eigenschaft.</param>
    public void Validate(IValidationBindable entity, string propertyName)
    {
      if (propertyName == null)
        throw new ArgumentNullException(nameof(propertyName));

      ValidateInternal(entity, true, propertyName, null, false);
    }

    /// <summary>
    /// Führt die Warnungs-Validierung für eine <paramref name="entity"/> aus und erzeugt die Warnungen der gesamtern Eigenschaften.
    /// </summary>
    /// <param name="entity">Entität.</param>
    /// <param name="withChildren">Gibt an ob die Validierung rekursiv für alle Child-Entitäten ausgeführt werden soll.</param>  
    public void Validate(IValidationBindable entity, bool withChildren = true)
    {
      ValidateInternal(entity, false, null, null, withChildren);
    }

    /// <summary>
    /// Führt die einschränkende Feldvalidierung der Entität aus.
    /// </summary>
    public void ValidateWithRestriction<TRestrictedValidation>(IValidationBindable entity, bool withChildren = true)
    {
      if (entity == null)
        throw new ArgumentNullException(nameof(entity));
      
      // An empty list falls back to validating the warnings of the whole entity without children;
      // the children are handled below.
      var properties = entity.GetPropertiesToValidate<TRestrictedValidation>().ToList();

      if (properties.Count > 0)
      {
        foreach (var property in properties)
          Validate(entity, property);
      }
      else
      {
        Validate(entity, false);
      }

      // The child walk follows the same rules as field and entity validation, so all three kinds
      // of messages cover the same entities.
      if (withChildren && (!(entity is IRestrictedValidationBase) || (entity is IRestrictedValidationBase basedValidationEntity && basedValidationEntity.IsRestrictedValidatingChildren)))
      {
        if (!entity.HasRestrictionInterface<TRestrictedValidation>() || properties.Any())
        {
          ValidateChildrenEntityWithRestriction<TRestrictedValidation>(entity, properties);
        }
      }
    }

    /// <summary>
    /// Führt die Warnungs-Validierung für eine <paramref name="entity"/> aus und erzeugt die Warnungen der gesamtern Eigenschaften.
    /// </summary>
    private void ValidateInternal(IValidationBindable entity, bool usePropertyValidation, string propertyName, object propertyValue, bool withChildren)
    {
      if (entity == null)
        throw new ArgumentNullException(nameof(entity));

      // Entities without a registered warning validation keep their current warnings.
      IWarningValidation warningValidation = GetWarningValidation(entity);

      if (warningValidation == null)
      {
        if (string.IsNullOrEmpty(propertyName) && withChildren)
          ValidateChildrenEntity(entity);

        return;
      }

      if (string.IsNullOrEmpty(propertyName))
      {
        // All warnings are cleared before the new set is stored, so stale warnings of other
        // properties disappear as well.
        entity.ClearWarnings();
        entity.SetWarnings(warningValidation.Invoke(entity));

        if (withChildren)
          ValidateChildrenEntity(entity);
      }
      else
      {
        // Only this property's warnings are replaced; warnings of other properties stay.
        entity.ClearWarnings(propertyName);

        if (usePropertyValidation)
        {
          entity.SetWarnings(warningValidation.Invoke(entity, propertyName));
        }
        else
        {
          entity.SetWarnings(warningValidation.Invoke(entity, propertyName, propertyValue));
        }
      }
    }

    /// <summary>
    /// Lookup order: exact type name first, then the name with an "I" prefix.
    /// </summary>
    private IWarningValidation GetWarningValidation(object entity)
    {
      if (_warningValidations.ContainsKey(entity.GetType().Name))
      {
        return _warningValidations[entity.GetType().Name];
      }
      else if (_warningValidations.ContainsKey("I" + entity.GetType().Name))
      {
        return _warningValidations["I" + entity.GetType().Name];
      }
      else
      {
        return null;
      }
    }

    private void ValidateChildrenEntity(IValidationBindable entity)
    {
      foreach (IBindable childEntity in entity.GetChildModels())
      {
        if (childEntity is IValidationBindable childModel)
          Validate(childModel, true);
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
          // Each restricted property is read again for every child.
          var propertyValues = properties.Select(x => entity.GetPropertyValue(x)).ToList();

          foreach (var propertyValue in propertyValues)
          {
            if (propertyValue is IEnumerable<object> objectEnumerables)
            {
              foreach (var objectEnumerable in objectEnumerables)
              {
                if (objectEnumerable is IValidationBindable objectEnumerableBindables)
                  ValidateWithRestriction<TRestrictedValidation>(objectEnumerableBindables, true);
              }
            }
          }

          // Only a child that is itself the value of a restricted property is validated directly.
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
    /// Generiert die nötigen Instanzen der Validierungs-Implementierung.
    /// </summary>
    /// <param name="warningValidation">
    /// Wörterbuch mit den Informationen zur IWarningValidation Instanz.<br />
    /// z.B. new Dictonary[typeof(TestEntity).FullName, typeof(TestWarningValidation)].
    /// </param>
    /// <param name="dataContext">Kontext des Datenzugriffs auf einzelne Namenspaces für die Entitäten.</param>
    private void GenerateWarningValidations(IWarningValidationDictionary warningValidation, object dataContext)
    {
      foreach (KeyValuePair<string, Type> value in warningValidation.WarningValidations)
      {
        var ctor = value.Value.GetConstructor(new[] { typeof(object) });

        if (ctor == null)
          throw new InvalidOperationException(
              "Implementierungen von IWarningValidation müssen zwingend einen Konstruktor mit einem Parameter vom Typ 'object' haben!");

        // Every warning validation gets the same data context instance.
        var instance = Activator.CreateInstance(value.Value, new[] { dataContext }) as IWarningValidation;

        if (instance == null)
          throw new InvalidOperationException("Es konnte keine Instanz von " + value.Value.FullName + " erzeugt werden.");

        // A duplicate entity type name is rejected instead of replacing the earlier registration.
        if (_warningValidations.ContainsKey(instance.GetEntityType.Name))
          throw new InvalidOperationException("Für die Entität " + value.Value.FullName + " gibt es bereits eine Warnungs-Validierung.");

        _warningValidations.Add(instance.GetEntityType.Name, instance);
      }
    }
  }
}
