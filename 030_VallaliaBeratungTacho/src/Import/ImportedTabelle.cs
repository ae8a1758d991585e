namespace Vallalia.Beratung.Tacho.Import
{
    /// <summary>
    /// Contents of an imported BeratungsManager export: the Tacho values and, where the export
    /// holds one, the PDF of the evaluation.
    /// </summary>
    internal class ImportedTabelle
    {
        /// <summary>
        /// The Tacho values read from the "Tacho Values" entry.
        /// </summary>
        public TachoAufbau TachoWerte { get; set; }

        /// <summary>
        /// The bytes of the "PDF" entry; null when the export holds none.
        /// </summary>
        public byte[] PDF { get; set; }
    }
}
