using System.Windows.Input;

namespace Vallalia.Fibu.Payments.UI.Models.Validations
{
    /// <summary>
    /// A validation error of a payment run: the object it refers to, its text and the commands to edit or recheck it.
    /// </summary>
    internal interface IPaymentValidationError
    {
        /// <summary>
        /// The object the error refers to (a data item, account, Bankverbindung or mandate).
        /// </summary>
        object Item { get; }

        string ItemName { get; }

        string TypeName { get; }

        string Message { get; }

        /// <summary>
        /// Rechecks the object and tells whether the error still holds.
        /// </summary>
        bool HasError { get; }

        ICommand EditCommand { get; }

        ICommand RefreshCommand { get; }
    }
}
