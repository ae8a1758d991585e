namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// State of the pool (Sammelposten) of a low-value asset in a period, as CheckIsPoolAktiv reports it:
    /// Kein when the asset is in no pool, PoolAktiv while the pool is still depreciated, PoolAbgeschrieben
    /// once it is written off.
    /// </summary>
    public enum GwgPoolStatus
    {
        Kein = 0,
        PoolAktiv = 1,
        PoolAbgeschrieben = 2
    }
}
