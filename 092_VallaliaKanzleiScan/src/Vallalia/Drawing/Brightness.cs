namespace Vallalia.Drawing
{
    /// <summary>
    /// Die Helligkeitsstufe eines Scans, von -2 (sehr dunkel) bis 2 (sehr hell); die Scanquellen rechnen sie auf den
    /// Bereich des Geräts um.
    /// </summary>
    public enum Brightness : short
    {
        VeryDark = -2,
        Dark = -1,
        Normal = 0,
        Bright = 1,
        VeryBright = 2
    }
}
