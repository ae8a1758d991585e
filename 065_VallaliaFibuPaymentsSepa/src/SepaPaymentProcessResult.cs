using System.Collections.Generic;

namespace Vallalia.Fibu.Payments.Sepa
{
    /// <summary>
    /// Repräsentiert das Ergebnis der generierung von SEPA-XML-Dateien für Zahlungsläufe.
    /// </summary>
    public sealed class SepaPaymentProcessResult : ISepaPaymentProcessResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SepaPaymentProcessResult" /> class.
        /// </summary>
        /// <param name="transferAccount">The transfer account.</param>
        public SepaPaymentProcessResult(ISepaPaymentMandantTransferBankAccount transferAccount)
        {
            // A result belongs to exactly one creditor bank account, and one file is written per
            // bank account.
            MandantBankAccount = transferAccount;
        }

        /// <summary>
        /// Das Bankkonto des Mandanten, welcher die Zahlung auslöste.
        /// </summary>
        public ISepaPaymentMandantTransferBankAccount MandantBankAccount { get; }

        /// <summary>
        /// Ruft den vollständigen Dateipfad der generierten SEPA-Datei ab / Setzt diesen.
        /// </summary>
        public string SepaExportPath { get; set; }

        /// <summary>
        /// Ruft die SEPA-Transaktionsdatei ab / setzt diese.
        /// </summary>
        /// <value>Das Ergebnis.</value>
        public ISepaPaymentTransactionFile TransactionFile { get; set; }

        /// <summary>
        /// Ruft wahr bzw. falsch ab, ob eine SEPA-XML-Datei generiert wurde.
        /// </summary>
        public bool HasExportFile => !string.IsNullOrWhiteSpace(SepaExportPath);

        /// <summary>
        /// Ruft die Validierungsfehler ab.
        /// </summary>
        public IList<string> ValidationErrors { get; } = new List<string>();
    }
}
