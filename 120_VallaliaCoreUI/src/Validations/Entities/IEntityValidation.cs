/*
 * Non-generic validator for one entity type. It reports that type, and its Invoke overloads yield
 * ValidationResults for a property with a value, for a property, or for the whole entity.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Vallalia.Core.UI.Validations.Entities
{
    public interface IEntityValidation
    {
        Type GetEntityType { get; }

        IEnumerable<ValidationResult> Invoke(object entity, string propertyName, object propertyValue);

        IEnumerable<ValidationResult> Invoke(object entity, string propertyName);

        IEnumerable<ValidationResult> Invoke(object entity);

        object DataContext { get; }
    }
}
