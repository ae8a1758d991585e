/*
 * Disposable validation entry point. All its Validate overloads take an IValidationBindable and
 * return void, so none of these calls returns a result.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Vallalia.Core.UI.Validations.Entities;

namespace Vallalia.Core.UI.Validations.Services
{
    public interface IValidationService : IDisposable
    {
        void Validate(IValidationBindable entity, string propertyName, object propertyValue);

        /// <summary>
        /// Unlike the field, entity and warning services, this one also has overloads that carry a
        /// dataContext object.
        /// </summary>
        void Validate(IValidationBindable entity, string propertyName, object propertyValue, object dataContext);

        void Validate(IValidationBindable entity, string propertyName);

        void Validate(IValidationBindable entity, bool withChildren = true);

        void Validate(IValidationBindable entity, object dataContext, bool withChildren = true);

        void ValidateWithRestriction<TRestrictedValidation>(IValidationBindable entity, bool withChildren = true);

        void ValidateWithRestriction<TRestrictedValidation>(IValidationBindable entity, object dataContext, bool withChildren = true);
    }
}
