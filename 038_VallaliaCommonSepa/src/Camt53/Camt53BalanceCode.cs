namespace Vallalia.Common.Sepa.Camt53
{
    /// <summary>
    /// Enumeration for the balance code of CAMT53.
    /// </summary>
    public enum Camt53BalanceCode
    {
        /// <summary>
        /// Closing book balance from any end-of-period statement that is not the closing book balance of the current month. 
        /// This could be a start balance of a period.
        /// </summary>
        OPBD,
        /// <summary>
        /// Closing available balance calculated in the account shall be used when the sender wants to provide the 
        /// closing available balance in a statement at different levels than the actual executed date time boundary 
        /// of the account servicer.
        /// </summary>
        PRCD,
        /// <summary>
        /// Closing book balance at the execution date/time boundary as defined by the Account Servicer.
        /// This is the default value.
        /// </summary>
        CLBD,
        /// <summary>
        /// Closing calculated balance in structured statements.
        /// </summary>
        ITBD
    }
}
