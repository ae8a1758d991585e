namespace Vallalia.Fibu.Payments.UI.Services
{
    /// <summary>
    /// How PaymentAssignmentService sets the execution date of the items it assigns (written from its callers;
    /// the numbers are a guess, None first as the undefined value the service refuses).
    /// </summary>
    public enum PaymentAssignmentExecutionDateBehavior
    {
        None = 0,
        /// <summary>Transfer: every item keeps the run's execution date.</summary>
        Ueberweisung,
        /// <summary>Direct debit: items without discount are collected on their due date.</summary>
        Lastschrift,
        /// <summary>Transfer paid as late as the discount (or the due date) allows.</summary>
        UeberweisungLiquidityOptimized,
    }
}
