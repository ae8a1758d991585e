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

        ZeigeAuszuege
    }
}
