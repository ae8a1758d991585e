namespace Vallalia.Common.Sepa
{
    /// <summary>
    /// Defines the level of a validation message as defined by DIN A4.1.22.01.
    /// </summary>
    public enum SepaValidationMessageLevel
    {
        //
        // Summary:
        //     Information
        Information = 0,
        //
        // Summary:
        //     Warnung
        Warning = 1,
        //
        // Summary:
        //     Fehler
        Error = 2
    }
}
