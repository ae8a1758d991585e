namespace Vallalia.Fibu.Clearing
{
    /// <summary>
    /// Callback a caller hands to Clearing.AddAnlageToFibuMandant while a file is attached to a Fibu client;
    /// the SEPA protocol printers pass it on unchanged (all their callers pass null).
    /// </summary>
    public interface IAnlageCallback
    {
    }
}
