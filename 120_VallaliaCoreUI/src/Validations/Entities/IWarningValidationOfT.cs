/*
 * Internal typed extension of IWarningValidation with an Invoke that takes TEntity rather than
 * object.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Vallalia.Core.UI.Validations.Entities
{
    internal interface IWarningValidation<TEntity> : IWarningValidation
    {
        IEnumerable<ValidationResult> Invoke(TEntity entity, string propertyName, object propertyValue);
    }
}
