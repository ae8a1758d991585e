using Vallalia.ComponentModel;

namespace DrariRia
{
    /// <summary>
    /// Gibt an welche Key Diskette/MobilesKeyLaufwerk ein Client für die Unterschrift verwendet.
    /// </summary>
    /// <remarks>
    /// Die Werte entsprechen dem Wert des Enumerators PersonenSignatur.KeyType auf Server Seite.
    /// </remarks>
    public enum SignaturType
    {
        /// <summary>
        /// No member has the value 0, so default(SignaturType) matches neither key type.
        /// </summary>
        SignCard = 1,
        SecureStick = 2
    }
}
