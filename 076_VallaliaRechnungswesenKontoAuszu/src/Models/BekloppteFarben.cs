namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models
{
    /// <summary>
    /// Values count up from zero in declaration order; reordering changes stored numbers.
    /// </summary>
    public enum BekloppteFarben
    {
        Nix = 0, // explizites int auf Null setzen
        Auto, // zählt automatisch hoch. Die vorherige ist null, deshalb ist diese Eins
        Manuell,
        Fehler,
        Verbucht,
        Storniert
    }
}
