using Vallalia.Core.UI.Validations.Entities;
using Vallalia.Core.UI.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Core.UI.Validations.Services
{
  /// <summary>
  /// <see cref="IEntityValidationService"/>
  /// </summary>
  public sealed class EntityValidationService : IEntityValidationService
  {
    /// <summary>
    /// Keyed by the simple type name of the entity the validation reports, not the full name, so
    /// two entity types with the same name in different namespaces cannot both be registered.
    /// </summary>
    private readonly Dictionary<string, IEntityValidation> _entityValidations = new Dictionary<string, IEntityValidation>();

    /// <summary>
    /// Initialisiert einen neuen Dienst für Entitäts-Validierungen.
    /// </summary>
    /// <param name="entityValidations">Dictonary, das aus einem Namespace und einem Typ von IEntitiyValidation besteht.</param>
    /// <param name="dataContext">Kontext des Datenzugriffs.</param>
    public EntityValidationService(IEntityValidationDictionary entityValidations, object dataContext)
    {
      if (entityValidations == null)
        throw new ArgumentNullException(nameof(entityValidations));

      // Every registered validation is built once, here, with the same data context; a failure for
      // any single type aborts construction of the whole service.
      GenerateEntityValidations(entityValidations, dataContext);
    }

    /// <summary>
    /// Führt die Entitäts-Validierung für eine <paramref name="entity"/> aus
    /// und erzeugt die Fehlermeldungen des definierten Namespaces <paramref name="propertyName"/>.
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

      // Passing false selects the overload that receives the supplied value instead of the one
      // that reads the property from the entity.
      ValidateInternal(entity, false, propertyName, propertyValue, false);
    }

    /// <summary>
    /// Führt die Entitäts-Validierung für eine <paramref name="entity"/> aus
    /// und erzeugt die Fehlermeldungen des definierten Namespaces <paramref name="propertyName"/>.
    /// </summary>
    /// <param name="entity">Entität.</param>
    /// <param name="propertyName">Name der Eigenschaft.</param>
    public void Validate(IValidationBindable entity, string propertyName)
    {
      if (propertyName == null)
        throw new ArgumentNullException(nameof(propertyName));

      // No null check on the entity here; ValidateInternal throws ArgumentNullException for it.
      ValidateInternal(entity, true, propertyName, null, false);
    }

    /// <summary>
    /// Führt die Entitäts-Validierung für eine <paramref name="entity"/> aus
    /// und erzeugt die Fehlermeldungen der gesamtern Eigenschaften.
    /// </summary>
    /// <param name="entity">Entität.</param>
    /// <param name="withChildren">Gibt an ob die Validierung rekursiv für alle Child-Entitäten ausgeführt werden soll.</param>
    public void Validate(IValidationBindable entity, bool withChildren = true)
    {
      // An empty or null property name in ValidateInternal means the whole entity is validated and
      // all its entity errors are replaced.
      ValidateInternal(entity, false, null, null, withChildren);
    }

    /// <summary>
    /// Führt die einschränkende Feldvalidierung der Entität aus.
    /// </summary>
    public void ValidateWithRestriction<TRestrictedValidation>(IValidationBindable entity, bool withChildren = true)
    {
      if (entity == null)
        throw new ArgumentNullException(nameof(entity));

      // An empty list means the entity has no restricted properties for this marker type, so the
      // whole entity is validated instead.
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

      // Children are visited unless the entity implements IRestrictedValidationBase and switches
      // child validation off.
      if (withChildren && (!(entity is IRestrictedValidationBase) || (entity is IRestrictedValidationBase basedValidationEntity && basedValidationEntity.IsRestrictedValidatingChildren)))
      {
        // An entity that carries the restriction interface but yields no properties for it does
        // not pass the restriction on to its children.
        if (!entity.HasRestrictionInterface<TRestrictedValidation>() || properties.Any())
        {
          // Children are always validated with withChildren true, so the restriction walks the
          // whole tree below.
          ValidateChildrenEntityWithRestriction<TRestrictedValidation>(entity, properties);
        }
      }
    }

    /// <summary>
    /// Führt die Entitäts-Validierung für eine <paramref name="entity"/> aus
    /// und erzeugt die Fehlermeldungen der gesamtern Eigenschaften.
    /// </summary>
    private void ValidateInternal(IValidationBindable entity, bool usePropertyValidation, string propertyName, object propertyValue, bool withChildren)
    {
      if (entity == null)
        throw new ArgumentNullException(nameof(entity));

      // Entities without a registered validation are skipped silently, and their existing entity
      // errors stay untouched.
      IEntityValidation entityValidation = GetEntityValidation(entity);

      if (entityValidation == null)
      {
        if (string.IsNullOrEmpty(propertyName) && withChildren)
          ValidateChildrenEntity(entity);

        return;
      }

      if (string.IsNullOrEmpty(propertyName))
      {
        // Clearing before setting keeps errors from a previous run from piling up; the same order
        // applies per property below.
        entity.ClearEntityValidationErrors();
        entity.SetEntityValidationErrors(entityValidation.Invoke(entity));

        if (withChildren)
          ValidateChildrenEntity(entity);
      }
      else
      {
        entity.ClearEntityValidationErrors(propertyName);

        if (usePropertyValidation)
        {
          entity.SetEntityValidationErrors(entityValidation.Invoke(entity, propertyName));
        }
        else
        {
          entity.SetEntityValidationErrors(entityValidation.Invoke(entity, propertyName, propertyValue));
        }
      }
    }

    /// <summary>
    /// The exact type name is tried first, then the name with an "I" prefix, so a validation
    /// registered for an interface named "I" plus the class name is found too.
    /// </summary>
    private IEntityValidation GetEntityValidation(object entity)
    {
      if (_entityValidations.ContainsKey(entity.GetType().Name))
      {
        return _entityValidations[entity.GetType().Name];
      }
      else if (_entityValidations.ContainsKey("I" + entity.GetType().Name))
      {
        return _entityValidations["I" + entity.GetType().Name];
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Each child runs a full recursive validation, including its own children.
    /// </summary>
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
          // Values of the restricted properties are read once per child, so for n children they
          // are read n times.
          var propertyValues = properties.Select(x => entity.GetPropertyValue(x)).ToList();

          foreach (var propertyValue in propertyValues)
          {
            // Elements of collection properties are validated with the restriction on every pass
            // of the outer loop, so with several children the same elements are validated several
            // times.
            if (propertyValue is IEnumerable<object> objectEnumerables)
            {
              foreach (var objectEnumerable in objectEnumerables)
              {
                if (objectEnumerable is IValidationBindable objectEnumerableBindables)
                  ValidateWithRestriction<TRestrictedValidation>(objectEnumerableBindables, true);
              }
            }
          }

          // A child is validated directly only if it is itself the value of one of the restricted
          // properties, compared by reference and exact type.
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
    /// Generiert die nötigen Instanzen zur Entitäts-Validierung.
    /// </summary>
    /// <param name="entityValidations">
    /// Wörterbuch mit den Informationen zur IEntityValidation Instanz.<br />
    /// z.B. new Dictonary[typeof(TestEntity).FullName, typeof(TestEntityValidation)].
    /// </param>
    /// <param name="dataContext">Kontext des Datenzugriffs.</param>
    private void GenerateEntityValidations(IEntityValidationDictionary entityValidations, object dataContext)
    {
      // Dictionary keys are not used; the registration key comes from the instance's entity type.
      foreach (KeyValuePair<string, Type> value in entityValidations.EntityValidations)
      {
        // Checked first so a missing constructor produces a clear message instead of the exception
        // from Activator.
        var ctor = value.Value.GetConstructor(new[] { typeof(object) });

        if (ctor == null)
          throw new InvalidOperationException(
              "Implementierungen von IEntityValidation müssen zwingend einen Konstruktor mit einem Parameter vom Typ 'object' haben!");

        var instance = Activator.CreateInstance(value.Value, new[] { dataContext }) as IEntityValidation;

        if (instance == null)
          throw new InvalidOperationException("Es konnte keine Instanz von " + value.Value.FullName + " erzeugt werden.");

        // A second validation for the same entity type name is a configuration error, not an
        // overwrite.
        if (_entityValidations.ContainsKey(instance.GetEntityType.Name))
          throw new InvalidOperationException("Für die Entität " + value.Value.FullName + " gibt es bereits eine Entitäts-Validierung.");

        _entityValidations.Add(instance.GetEntityType.Name, instance);
      }
    }
  }
}
