using System;

namespace Vallalia.Stamm
{   
    /// <summary>
    /// Counts up from zero with Allgemein as the default password kind.
    /// </summary>
    [Serializable()]
    public enum MandantPasswortArt : byte
    {
        Allgemein = 0,
        Fibu,
        Bilanz
    }
}
