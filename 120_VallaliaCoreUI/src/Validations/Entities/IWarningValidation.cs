/*
 * Has the same member set as IEntityValidation but is a separate type named for warnings; neither
 * interface derives from the other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Vallalia.Core.UI.Validations.Entities
{
    public interface IWarningValidation
    {
        Type GetEntityType { get; }

        IEnumerable<ValidationResult> Invoke(object entity, string propertyName, object propertyValue);

        IEnumerable<ValidationResult> Invoke(object entity, string propertyName);

        IEnumerable<ValidationResult> Invoke(object entity);

        object DataContext { get; }
    }
}
