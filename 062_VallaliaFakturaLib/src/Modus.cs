namespace Vallalia.FakturaLib
{
    /// <summary>
    /// In welcher Fassung die Faktura läuft: online (TORDEREL-Nummern aus dem Benutzermapping des Portals) oder
    /// offline (TORDEREL-Nummern aus dem Firmenprofil der Einstellungen), so wie RuntimeEnvironment und die Meldung
    /// in GetTorderelTransferManager die beiden Fassungen nennen. Die Zahlen sind geraten.
    /// </summary>
    public enum Modus
    {
        Offline = 0,
        Online = 1,
    }
}
