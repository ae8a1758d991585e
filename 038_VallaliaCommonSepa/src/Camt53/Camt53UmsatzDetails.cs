/*
 * Holds the details of one CAMT53 statement entry: text references, the transaction and fee
 * amounts, a transaction code and the two parties as Camt53Konto accounts, each with an optional
 * alternative name as text. Every setter is internal, so outside code can only read the values.
 */
namespace Vallalia.Common.Sepa.Camt53
{
    public sealed class Camt53UmsatzDetails
    {
        /// <summary>
        /// Internal, so only code in this assembly can create instances.
        /// </summary>
        internal Camt53UmsatzDetails() { }

        // Referenzen
        public string Verwendungszweck { get; internal set; }
        public string Bankreferenz { get; internal set; }
        public string Kundenreferenz { get; internal set; }
        public string EndToEndReferenz { get; internal set; }
        public string Mandatsreferenz { get; internal set; }

        // Beträge
        public Camt53Betrag BetragTransaktion { get; internal set; }
        public Camt53Betrag BetragGebuehr { get; internal set; }
        /// <summary>
        /// Nullable: null means no credit or debit direction is set for the fee.
        /// </summary>
        public Camt53CreditDebitIndicator? BetragGebuehrSollHaben { get; internal set; }

        // Geschäftsvorfall
        public string Geschaeftsvorfallcode { get; internal set; }

        // Beteiligte
        public Camt53Konto Auftraggeber { get; internal set; }
        public string AuftraggeberAbweichend { get; internal set; }
        public Camt53Konto Zahlungsempfaenger { get; internal set; }
        public string ZahlungsempfaengerAbweichend { get; internal set; }
    }
}
