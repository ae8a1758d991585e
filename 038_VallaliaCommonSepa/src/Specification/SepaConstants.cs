namespace Vallalia.Common.Sepa.Specification
{
    /// <summary>
    /// Collection of constants used prominently across this implementation of the XML document handling.
    /// </summary>
    public static class SepaConstants
    {
        /// <summary>
        /// The schema file names and pain versions are paired by type. Changing one without its
        /// partner makes generated documents and validation disagree.
        /// </summary>
        public const string SEPA_XSD_LASTSCHRIFT = "pain.008.001.02.xsd";
        public const string SEPA_XSD_UEBERWEISUNG = "pain.001.001.03.xsd";
        public const string PAIN_VERSION_LASTSCHRIFT = "pain.008.001.02";
        public const string PAIN_VERSION_UEBERWEISUNG = "pain.001.001.03";

        /// <summary>
        /// Remittance text longer than this many characters does not fit the field in a pain
        /// document.
        /// </summary>
        public const int MAX_REMITTANCE_INFORMATION_LENGTH = 140;
        public const string IMPLEMENTED_SPECIFICATION_VERSION = "3.3";
    }
}
