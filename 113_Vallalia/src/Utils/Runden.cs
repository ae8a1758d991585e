using System;

namespace Vallalia.Utils
{
    /// <summary>
    /// Rounds amounts of the account assignment to a number of decimal places the way its rounding type says.
    /// Written from the callers (Archiv.Kontenzuordnung).
    /// </summary>
    public static class Runden
    {
        public static decimal Runde(decimal value, RundenArtEnum art, int nachkommastellen)
        {
            return Math.Round(value, nachkommastellen,
                art == RundenArtEnum.Kaufmaennisch ? MidpointRounding.AwayFromZero : MidpointRounding.ToEven);
        }
    }
}
