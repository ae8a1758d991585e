using System.Collections.Generic;

namespace Vallalia.Fibu.Payments.UI.Models.Validations
{
    /// <summary>
    /// Checks the items of a payment run and hands on those without errors.
    /// </summary>
    internal interface IPaymentValidator
    {
        IList<IPaymentValidationError> ValidationErrors { get; }

        bool HasErrors { get; }

        IEnumerable<IPaymentItem> GetValidItems();
    }
}
