using System;

namespace Vallalia.Utils
{
    /// <summary>
    /// How an account assignment rounds its amounts (column Runden of the assignment tables, read as a number).
    /// Written from the callers in the account assignment (Archiv.Kontenzuordnung); the numbers are a guess.
    /// </summary>
    [Serializable]
    public enum RundenArtEnum : byte
    {
        /// <summary>Rounds half to even (the framework's plain rounding); the default of an assignment.</summary>
        Normal = 0,
        /// <summary>Commercial rounding: half away from zero.</summary>
        Kaufmaennisch = 1,
        // Another version's name of the default
        kerrechnen = Normal,
    }
}
