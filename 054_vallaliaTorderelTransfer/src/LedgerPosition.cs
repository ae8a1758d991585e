/*
 * Holds one booking line with amount, tax, texts and account numbers, and stores a credit note
 * with a negated amount.
 */
namespace vallalia.TorderelTransfer
{
    /// <summary>
    /// Diese Klasse repraesentiert eine Buchungsposition.
    /// </summary>
    public sealed class LedgerPosition
    {

        public readonly decimal Betrag;
        public readonly decimal Steuer;
        public readonly string Information;
        public readonly string BelegText;
        public readonly long GegenKontoNummer;
        public readonly string GegemKontoName;
        public readonly long? KostenStellenNummer;
        /// <summary>
        /// KontoNummer and Skonto are writable and not set by the constructor, so they stay 0 and
        /// null until a caller assigns them.
        /// </summary>
        public long KontoNummer;
        public decimal? Skonto;
        public readonly bool Gutschrift;

        public LedgerPosition(bool isGutschrift, decimal betrag, decimal steuer, string information, string belegText, long gegenKontoNummer, string gegemKontoName, long? kostenStellenNummer)
        {
            // For a credit note the sign is flipped: isGutschrift true with betrag 100 gives
            // Betrag -100, while Steuer keeps the sign it was passed with.
            Betrag = isGutschrift ? -betrag : betrag;
            Gutschrift = isGutschrift;
            Steuer = steuer;
            Information = information;
            BelegText = belegText;
            GegenKontoNummer = gegenKontoNummer;
            GegemKontoName = gegemKontoName;
            KostenStellenNummer = kostenStellenNummer;
        }

    }
}
