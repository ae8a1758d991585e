namespace Vallalia.Kanzlei.Scan
{
    /// <summary>
    /// Welcher TWAIN-Datenquellen-Manager verwendet wird (Einstellung „TwainPlattform“ der Scan-Konfiguration).
    /// </summary>
    public enum TwainPlattform
    {
        Default = 0
    }
}
