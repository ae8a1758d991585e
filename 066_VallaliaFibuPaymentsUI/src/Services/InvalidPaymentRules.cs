using System;

namespace Vallalia.Fibu.Payments.UI.Services
{
    /// <summary>
    /// The rules by which PaymentAssignmentService.RemoveInvalidPaymentAssignments drops assignments (written from
    /// its callers; combinable, the bit values are a guess).
    /// </summary>
    [Flags]
    public enum InvalidPaymentRules
    {
        None = 0,
        /// <summary>No assignment on an item whose remaining amount is negative (credit note).</summary>
        NoOffsetting = 1,
        /// <summary>Only accounts whose assigned sum has the sign of the payment type.</summary>
        OnlyPositiveValue = 2,
        /// <summary>Only accounts whose open-item balance has the sign of the payment type.</summary>
        OnlyPositiveKontoSaldo = 4,
    }
}
