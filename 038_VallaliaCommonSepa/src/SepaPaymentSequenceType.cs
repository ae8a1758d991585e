namespace Vallalia.Common.Sepa
{
    /// <summary>
    /// Enumeration of valid sequence types as defined by SEPA specification 4.3, but limited
    /// to the sequence types supported by this implementation.
    /// </summary>
    public enum SepaPaymentSequenceType
    {
        //
        // Summary:
        //     not defined
        NotDefined = 0,
        //
        // Summary:
        //     Erste SDD einer Wiederholungssequenz
        //
        // Remarks:
        //     FirstTime - First collection of a series of SDD Core or SDD B2B direct debits
        FirstTime = 1,
        //
        // Summary:
        //     Weitere SDD einer Wiederholungssequenz
        //
        // Remarks:
        //     Recurring - Follow-up collection in a series of SDD Core or SDD B2B direct debits
        Recurring = 2,
        //
        // Summary:
        //     Einmalige SDD
        //
        // Remarks:
        //     OnlyOnce - Single amount SDD Core or SDD B2B direct debits
        OnlyOnce = 3,
        //
        // Summary:
        //     Letzte SDD einer Wiederholungssequenz
        //
        // Remarks:
        //     Final - Ultimate collection in a series of SDD Core or SDD B2B direct debits
        Final = 4
    }
}
