using System;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Zero means no handling status is set.
    /// </summary>
    [Serializable()]
    public enum BescheidErledigungsArten
    {
        None=0,
        NichtGeprueft=1,
        GeprueftAbweichung=2,
        Rechtsbehelf=3,
        Geprueft=4,
        Erledigt=5,
        UngWeiter=6,
        // GUESS: appended; the locked state is used by 073's BescheidManager, its number is unknown.
        Gesperrt=7
    }

    /// <summary>
    /// Zero means no kind is set.
    /// </summary>
    public enum BescheidNzErstArt
    {
        None=0,
        Steuer=1,
        Kirchensteuer=2,
        Soli=3,
        Zinsen=4,
        VerspZuschlag=5,
        Sparzulage=6,
        Eigenheimzulage=7,
        Investitionszulage=8
    }
}
