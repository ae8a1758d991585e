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
        Bilanz,
        /// <summary>Name of another version for the client's main password (Allgemein).</summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        Normal = Allgemein,
        /// <summary>Name of another version for the bookkeeping (main) password, checked as Allgemein.</summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        Buchhaltung = Allgemein
    }
}
