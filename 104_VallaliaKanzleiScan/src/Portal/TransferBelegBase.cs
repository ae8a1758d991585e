namespace Vallalia.Kanzlei.Scan.Portal
{
    /// <summary>
    /// Ein Beleg für den Transfer: seine Seiten und der Text, unter dem er in der Themenleiste steht.
    /// Written for this build from its caller (DocumentAllocWindow).
    /// </summary>
    internal abstract class TransferBelegBase
    {
        protected TransferBelegBase(StapelScanSelection documents)
        {
            Documents = documents;
        }

        public StapelScanSelection Documents { get; }

        /// <summary>
        /// Read again after pages were removed or split, so it follows the page count.
        /// </summary>
        public string Description => $"{Bezeichnung} ({Documents.Count} {(Documents.Count == 1 ? "Seite" : "Seiten")})"; // guess: the wording

        protected abstract string Bezeichnung { get; }
    }
}
