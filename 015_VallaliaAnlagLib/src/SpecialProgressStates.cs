namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Besondere Werte, die statt eines Prozentwerts an den Fortschritt gemeldet werden (als <c>int</c>).
    /// </summary>
    public enum SpecialProgressStates
    {
        /// <summary>Kein Fortschritt in Prozent bekannt.</summary>
        Undefined = -1, // guess: written for AfaPositionenManager.SavePosition
        /// <summary>Laufende Anzeige ohne Prozentwert (AfaCalculator meldet dafür -3).</summary>
        Marquee = -3,
    }
}
