using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;

namespace Vallalia.Core.UI.Validations.Entities
{
    /// <summary>
    /// Keeps errors per layer (field, entity, type conversion) and warnings separately;
    /// INotifyDataErrorInfo reports them to WPF bindings.
    /// </summary>
    public interface IValidationBindable : INotifyDataErrorInfo
    {
        /// <summary>
        /// Summary - Warnings only child property
        /// </summary>
        bool HasWarnings { get; }

        bool HasErrorsAndWarnings { get; }

        bool IgnoreValidation { get; set; }

        IEnumerable<Vallalia.Core.UI.ViewModels.IBindable> GetChildModels();

        bool GetHasErrorsWithChildren();
        bool HasErrorsByPropertyName(string propertyName);
        bool GetHasErrorsByPropertyNameWithChildren(string propertyName);

        bool HasWarningsWithChildren();
        bool HasWarningsByPropertyName(string propertyName);
        bool HasWarningsByPropertyNameWithChildren(string propertyName);

        bool HasErrorsAndWarningsWithChildren();
        bool HasErrorsAndWarningsByPropertyName(string propertyName);
        bool HasErrorsAndWarningsByPropertyNameWithChildren(string propertyName);

        /// <summary>
        /// Replace errors - last Entitaet ValidationResults (only root errors)
        /// </summary>
        /// <param name="errors"></param>
        void SetEntityValidationErrors(IEnumerable<ValidationResult> errors);
        /// <summary>
        /// Add error - Entitaet ValidationResults (only error for property) 
        /// </summary>
        /// <param name="errors"></param>
        /// <param name="propertyName"></param>
        void SetEntityValidationErrors(IEnumerable<string> errors, string propertyName);

        /// <summary>
        /// Replace errors - last Field ValidationResults (only root errors)
        /// </summary>
        /// <param name="errors"></param>
        void SetFieldValidationErrors(IEnumerable<ValidationResult> errors);
        /// <summary>
        /// Add error - Field ValidationResults (only error for property) 
        /// </summary>
        /// <param name="errors"></param>
        /// <param name="propertyName"></param>
        void SetFieldValidationErrors(IEnumerable<string> errors, string propertyName);

        /// <summary>
        /// Replace errors - last Type Convert ValidationResults (only root errors)
        /// </summary>
        /// <param name="errors"></param>
        void SetTypeConvertValidationErrors(IEnumerable<ValidationResult> errors);
        /// <summary>
        /// Add error - Type Convert ValidationResults (only error for property) 
        /// </summary>
        /// <param name="errors"></param>
        /// <param name="propertyName"></param>
        void SetTypeConvertValidationErrors(IEnumerable<string> errors, string propertyName);

        /// <summary>
        /// Replace errors - last Warning ValidationResults (only root errors)
        /// </summary>
        /// <param name="warnings"></param>
        void SetWarnings(IEnumerable<ValidationResult> warnings);
        /// <summary>
        /// Add error - Warning ValidationResults (only warning for property) 
        /// </summary>
        /// <param name="warnings"></param>
        /// <param name="propertyName"></param>
        void SetWarnings(IEnumerable<string> warnings, string propertyName);


        /// <summary>
        /// ClearAllErrors leaves warnings in place, and ClearAllWarnings leaves errors in place.
        /// </summary>
        void ClearAllErrors();
        void ClearAllWarnings();
        void ClearAllErrorsAndWarnings();

        /// <summary>
        /// Clearing with no property names likely clears the whole layer; the shown code does not
        /// confirm this.
        /// </summary>
        void ClearEntityValidationErrors(params string[] propertyNames);
        void ClearFieldValidationErrors(params string[] propertyNames);
        void ClearTypeValidationErrors(params string[] propertyNames);

        void ClearWarnings(params string[] propertyNames);

        /// <summary>
        /// CallerMemberName fills in the name of the calling property, so a property setter can
        /// call this without arguments.
        /// </summary>
        void NotifyErrorsChanged([CallerMemberName] string propertyName = null);

        IList<ValidationResult> GetEntitaetsErrors { get; }

        IList<ValidationResult> GetWarnings();

        List<ValidationResult> GetFieldErrors(string propertyName);
        List<ValidationResult> GetEntityErrors(string propertyName);
        List<ValidationResult> GetWarnings(string propertyName);

        /// <summary>
        /// The WithChildren methods also gather results from child models, as in GetChildModels.
        /// </summary>
        IEnumerable<ValidationResult> GetAllErrorsWithChildren();

        IEnumerable<ValidationResult> GetAllWarningsWithChildren();

        IEnumerable<ValidationResult> GetAllErrorsAndWarningsWithChildren();

        List<ValidationResult> GetErrors();
    }
}
