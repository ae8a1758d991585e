using Vallalia.Core.UI.Validations.Entities;

namespace Vallalia.Core.UI.Validations.Services
{
    /// <summary>
    /// Runs warning rules, storing the results through SetWarnings.
    /// </summary>
    public interface IWarningValidationService
    {
        /// <summary>
        /// Summary - field
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="propertyName"></param>
        /// <param name="propertyValue"></param>
        void Validate(IValidationBindable entity, string propertyName, object propertyValue);

        /// <summary>
        /// Validates one property using its current value.
        /// </summary>
        void Validate(IValidationBindable entity, string propertyName);

        /// <summary>
        /// Summary - complete entity
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="withChildren"></param>
        void Validate(IValidationBindable entity, bool withChildren = true);

        /// <summary>
        /// Summary - without restricted
        /// </summary>
        /// <typeparam name="TRestrictedValidation">The validationen needed restriction (for example prüfzeitraum)</typeparam>
        /// <param name="entity"></param>
        /// <param name="withChildren"></param>
        void ValidateWithRestriction<TRestrictedValidation>(IValidationBindable entity, bool withChildren = true);
    }
}
