using System.Collections.Generic;

namespace Vallalia.Fibu.Payments.Sepa
{
    /// <summary>
    /// Repräsentert eine SEPA-XML-Datei.
    /// </summary>
    public sealed class SepaPaymentTransactionFile : ISepaPaymentTransactionFile
    {
        /// <summary>
        /// Ruft die Identifikation (i.d.R. das Generierungsdatum) ab / setzt diese.
        /// </summary>
        public string Identifier { get; set; }

        /// <summary>
        /// Ruft den Inhalt der XML-Datei ab / setzt diese.
        /// </summary>
        public string XmlFileContent { get; set; }

        /// <summary>
        /// Ruft den Speicherpfad der XML-Datei ab / setzt diese.
        /// </summary>
        public string XmlFileExportPath { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SepaPaymentTransactionFile" /> class.
        /// </summary>
        public SepaPaymentTransactionFile()
        {
            // The list is created here so that providers can add items without checking for null.
            // The property itself cannot be reassigned.
            TransactionItems = new List<ISepaPaymentTransactionItem>();
        }

        /// <summary>
        /// Ruft das Bankkonto des Mandanten ab / Setzt diesen.
        /// </summary>
        /// <value>Das Bankkonto.</value>
        public ISepaPaymentMandantTransferBankAccount BankAccount { get; set; }

        /// <summary>
        /// Ruft eine Rückmeldung von der Bank ab / Setzt diesen.
        /// </summary>
        /// <value>Das clearing protokoll.</value>
        public byte[] ClearingProtokoll { get; set; }

        /// <summary>
        /// Ruft die Transaktionen ab.
        /// </summary>
        /// <value>Die transaction items.</value>
        public IList<ISepaPaymentTransactionItem> TransactionItems { get; }
    }
}
