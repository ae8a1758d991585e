using System;

namespace Vallalia.Fibu.Payments.Sepa
{
    /// <summary>
    /// Generals settings for SEPA Payment process.
    /// </summary>
    public sealed class SepaPaymentSettings
    {
        /// <summary>
        /// Ruft das Enddatum ab / setzt das Enddatum für die Clearingbuchung. / Standard date is <see cref="DateTime.Today"/>.
        /// </summary>
        public DateTime ClearingBookingDate { get; set; } = DateTime.Today;

        /// <summary>
        /// Creates a new instance of <see cref="SepaPaymentSettings"/>.
        /// </summary>
        /// <param name="mandantId">The Mandant ID.</param>
        public SepaPaymentSettings(long mandantId)
        {
            MandantId = mandantId;
        }

        /// <summary>
        /// Gets the Mandant's ID.
        /// </summary>
        /// <value>
        /// The mandant identifier.
        /// </value>
        public long MandantId { get; }

        /// <summary>
        /// Gets or sets the Mandant's Nummer.
        /// </summary>
        /// <value>
        /// The mandant nummer.
        /// </value>
        public int? MandantNummer { get; set; }

        /// <summary>
        /// Gets or sets the Mandant's Name.
        /// </summary>
        /// <value>
        /// The mandant name.
        /// </value>
        public string MandantName { get; set; }

        /// <summary>
        /// Gets or sets the creditor identifier for PaymentType <see cref="SepaPaymentType.DirectDebitEbicsCore" /> or
        /// <see cref="SepaPaymentType.DirectDebitEbicsB2b" />
        /// </summary>
        /// <value>
        /// The creditor identifier.
        /// </value>
        public string CreditorIdentifier { get; set; }

        /// <summary>
        /// Ruft den Zahlungsart / setzt diese ab.
        /// </summary>
        /// <value>
        /// The <see cref="SepaPaymentType"/> Type.
        /// </value>
        public SepaPaymentType PaymentType { get; set; }

        /// <summary>
        /// Some helpful wrapper to print the current <see cref="PaymentType"/> as Text.
        /// </summary>
        /// <value>
        /// The payment type name.
        /// </value>
        public string PaymentTypeName => PaymentType.ToText();

        /// <summary>
        /// Meldet Wahr bzw Falsch ab um ein Testlauf (Erstellt keine Clearing-Berichte und verbucht die Zahlungen nicht.) zu starten.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use test mode]; otherwise, <c>false</c>.
        /// </value>
        public bool UseTestMode { get; set; }

        /// <summary>
        /// Ruft das Ausführdatum ab / setzt dieses.
        /// </summary>
        public DateTime ExecutionDate { get; set; }

        /// <summary>
        /// Ruft wahr bzw. falsch ab, ob eine SEPA-XML-Datei als EINZELDOKUMENT eingezogen wird. Standardmäßig <c>false</c>.
        /// </summary>
        public bool UseSingleDocumentExecution { get; set; }

        /// <summary>
        /// Gibt wahr bzw. falsch ab, ob die Überweisungsbeträge invertiert werden.
        /// </summary>
        /// <value>
        /// <c>true</c> if [negate amount]; otherwise, <c>false</c>.
        /// </value>
        public bool NegateAmount => PaymentType == SepaPaymentType.CreditTransferEbicsSct;

        /// <summary>
        /// Ruft den Ausgabepfad für die generierte SEPA-XML-Datei ab / Setzt diesen.
        /// </summary>
        /// <value>Der Exportpfad.</value>
        public string ExportPath { get; set; }
    }
}
