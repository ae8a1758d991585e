using System;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Gibt die gültigen Felder für Suchzugriffe auf Adressen an.
    /// </summary>
    [Serializable()]
    [Flags()]
    public enum SearchFlags
    {
        /// <summary>
        /// Bits combine; InAll sets all five for 0x1F, and None searches no field.
        /// </summary>
        None = 0,
        InKdNr = 1,
        InMdNr = 2,
        InName = 4,
        InVorname = 8,
        InAdresscode = 0x10,
        InAll = InKdNr | InMdNr | InName | InVorname | InAdresscode
    }

}
