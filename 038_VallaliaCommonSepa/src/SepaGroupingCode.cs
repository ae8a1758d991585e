namespace Vallalia.Common.Sepa
{
    /// <summary>
    /// Enumeration of valid grouping codes as defined by SEPA specification 2.5, but limited
    /// to the grouping codes supported by this implementation.
    /// </summary>
    public enum SepaGroupingCode
    {
        //
        // Summary:
        //     BICOrBEI a transaction batch / payments info element separates ...
        //
        // Remarks:
        //     Grouped - Batch aggregates all transactions that DO HAVE
        //     ... the same Requested Collection Date AND ... the same BICOrBEI
        Grouped = 1,
        //
        // Summary:
        //     a transaction batch / payments info element separates ...
        //
        // Remarks:
        //     Mixed - Bundle or group transactions that each HAVE A SPECIFIC Requested Collection Date AND 
        //     ... the same BICOrBEI
        Mixed = 2,
        //
        // Summary:
        //     a transaction batch / payments info element separates ...
        //
        // Remarks:
        //     Single - Each Payment Information DIFFERS IN
        //     ... Requested Collection Date  or  ... BICOrBEI
        Single = 3
    }
}
