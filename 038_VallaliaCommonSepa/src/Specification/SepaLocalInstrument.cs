namespace Vallalia.Common.Sepa.Specification
{
    /// <summary>
    /// Enumeration of valid local instrument codes as defined by SEPA specification 4.4, but limited
    /// to the instrument codes supported by this implementation. This implementation does not support
    /// SDD COR1 (SDD-Lastschrift) as defined by SEPA specification 2.23.
    /// </summary>
    public enum SepaLocalInstrument
    {
        //
        // Summary:
        //     not defined
        NotDefined = 0,
        //
        // Summary:
        //     SDD Core (SDD-Lastschrift) Zahlungen mit Schema Rahmenregeln
        //
        // Remarks:
        //     Core - SDD Core (CORE) with Scheme Rulebook
        Core = 1,
        //
        // Summary:
        //     SDD Business-to-Business (SDD-Firmenlastschrift) Zahlungen Schema Rahmenregeln
        //
        // Remarks:
        //     B2B - SDD Business-to-Business (B2B) with Scheme Rulebook
        B2B = 2
    }
}
