using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Vallalia.Core.UI.Validations
{
    /// <summary>
    /// Basisvalidator mit generischer Validator-Schnittstelle.
    /// </summary>
    public abstract class ValidatorBase<T> : IValidator<T>
        where T : class
    {
        /// <summary>
        /// Get a List of Validation Results.
        /// </summary>
        /// <param name="value">value to validate.</param>
        /// <param name="propertyname">name of property Class, setter Method and Backingstore.</param>
        public abstract IList<ValidationResult> Validate(object value,
            [CallerMemberName] string propertyname = null);

        /// <summary>
        /// Gets the validation results.
        /// </summary>
        /// <param name="entity">the entity with the changed value in entity.propertyname.</param>
        public abstract IList<ValidationResult> Validate(T entity);

        /// <summary>
        /// Gets the validation results.
        /// </summary>
        /// <param name="entity">the entity with the changed value in entity.propertyname.</param>
        /// <param name="value">changed value of propertyname</param>
        /// <param name="propertyname">name of property Class, setter Method and Backingstore.</param>
        public abstract IList<ValidationResult> Validate(T entity, object value, string propertyname);


        /// <summary>
        /// entfernt alle weiteren ValidationResult, die kein Fehlerergebniss aufweisen.
        /// </summary>
        protected IList<ValidationResult> GetRemovedSuccessValidationResults(
            IList<ValidationResult> validationResults) {
            // ValidationResult.Success is null, so both conditions drop null entries. The result
            // is a new list and the input stays unchanged. A null input throws on Where.
            return validationResults.Where(x => x != ValidationResult.Success && x != null).ToList();
        }
    }
}
