namespace Vallalia.Kanzlei.Scan
{
    /// <summary>
    /// Das Farbformat, mit dem eine Scanquelle scannt (in der Reihenfolge der TWAIN-Pixeltypen).
    /// </summary>
    public enum Farbformat
    {
        SchwarzWeiss = 0,
        Graustufen = 1,
        Farbe = 2
    }
}
