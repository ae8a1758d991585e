using System.ComponentModel.DataAnnotations;

namespace Vallalia.Core.UI.Validations
{
    /// <summary>
    /// The three layers of validation; warnings are kept apart from errors and shown only when
    /// there are no errors.
    /// </summary>
    public enum ValidationType
    {
        /// <summary>
        /// Summary - If input field changed
        /// </summary>
        FieldValidation = 0,

        /// <summary>
        /// Summary - If object (entity) isnt saved (validation is after complete validation if you save the object)
        /// </summary>
        EntityValidation = 1,

        /// <summary>
        /// Summary - Warning instead of an error (only if no error exists)
        /// </summary>
        WarningValidation = 2
    }
}
