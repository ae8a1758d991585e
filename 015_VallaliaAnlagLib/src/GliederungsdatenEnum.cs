namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Welche Zahlen sollen gezeigt werden?
    /// </summary>
    [System.Flags]
    public enum GliederungsdatenEnum
    {
        /// <summary> Position des Datensatzes. </summary>
        Position = 0,
        /// <summary> Nur Konten. </summary>
        Konto = 1,
        /// <summary> Nur Wirtschaftsgüter ohne Buchungen. </summary>
        WirtschaftsgutOhneBuchungen = 2,
        /// <summary> Nur Wirtschaftsgüter. </summary>
        Wirtschaftsgut = 4,
        AfABasisKlein2024 = 8, // guess: appended for 016 UpdateManager.cs (the positions the AfA-Arten update reads)
    }
}
