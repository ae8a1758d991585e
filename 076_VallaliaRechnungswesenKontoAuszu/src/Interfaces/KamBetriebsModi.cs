namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Interfaces
{
    /// <summary>
    /// Mode the tool runs in; Unbekannt is the default value before a mode is set.
    /// </summary>
    public enum KamBetriebsModi
    {
        Unbekannt,

        Normal,

        ZeigeAuszug,

        ZeigeAuszuege,

        // guess: the three modes below are named by 068's callers (booking window, manual start, all other starts)
        Buchung,

        Manual,

        ALLElse
    }
}
