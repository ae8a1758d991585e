namespace Vallalia.Anlag.Lib
{
    /// <summary> Welche Anlage ist dieser Mandant? </summary>
    public enum MandantJvzTypEnum
    {
        /// <summary> Kein Wert definiert? </summary>
        Kein,
        /// <summary> Anlage für Fibu-Check. </summary>
        JvzFibu,
        /// <summary> Anlage für Jahresabschluss. </summary>
        JvzJahresabschluss,
    }
}
