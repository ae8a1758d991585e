namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// The evaluations of the asset program (Vallalia.Anlag.exe, not in the tree) as its command line
    /// names them (015 AnlagDokumentActivator passes one as /d:).
    /// </summary>
    public static class Auswertung
    {
        /// <summary>What the evaluation shows.</summary>
        public enum DataSource
        {
            // guess: numbers in the order the caller names them
            Normal = 0,
            WgDokumente = 1,
            AfaLog = 2
        }
    }
}
