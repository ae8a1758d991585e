namespace Vallalia.Common.Sepa
{
    /// <summary>
    /// Defines the type of SEPA document.
    /// </summary>
    public enum SepaType
    {
        //
        // Summary:
        //     Lastschriften (SDD)
        //
        // Remarks:
        //     "Lastschrift" in German or "SEPA Direct Debit" in English
        Lastschrift = 1,
        //
        // Summary:
        //     Überweisungen (SCT)
        //
        // Remarks:
        //     "Überweisung" in German or "SEPA Credit Transfer" in English
        Ueberweisung = 2
    }
}
