/*
 * Generic validator that returns ValidationResult lists for a whole entity, for a bare value with
 * a property name, or for both.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Vallalia.Core.UI.Validations
{
    public interface IValidator<T>
    {
        IList<ValidationResult> Validate(T entity);

        IList<ValidationResult> Validate(object value, string propertyname);

        IList<ValidationResult> Validate(T entity, object value, string propertyname);
    }
}
