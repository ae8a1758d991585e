using System;
using System.ComponentModel;
using Galvira.Swift;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Einzelne Kontobewegung auf einem Konto (lesende Ansicht).
    /// </summary>
    internal sealed class AccountMovement
    {
        private readonly SwiftStatementLine swiftLine;
        private readonly DateTime buchungsdatum;
        private readonly DateTime valueDate;
        private readonly string verwendungszweck;

        /// <summary>
        /// Erzeugt ein neues Objekt.
        /// </summary>
        internal AccountMovement(SwiftStatementLine swiftLine)
        {
            this.swiftLine = swiftLine;

            // Both dates are converted once here, so later reads of the properties always return
            // the same values.
            this.buchungsdatum = swiftLine.EntryDate.ToDateTime();
            this.valueDate = swiftLine.ValueDate.ToDateTime();

            // When there is no entry text, the SEPA purpose is taken as is, with no trim applied;
            // otherwise the two are joined by a line break and trimmed.
            if (String.IsNullOrEmpty(swiftLine.EntryText)) { this.verwendungszweck = swiftLine.SepaPaymtPurpose; }
            else { this.verwendungszweck = (swiftLine.EntryText + "\r\n" + swiftLine.SepaPaymtPurpose).Trim(); }
        }

        /// <summary>
        /// Buchungsdatum.
        /// </summary>
        [DisplayName("Buchungsdatum")]
        public DateTime EntryDate { get { return buchungsdatum; } }

        /// <summary>
        /// Wertstellungsdatum.
        /// </summary>
        [DisplayName("Wertstellungstag")]
        public DateTime ValueDate { get { return valueDate; } }

        /// <summary>
        /// Betrag.
        /// </summary>
        [DisplayName("Betrag")]
        public decimal DecValue { get { return swiftLine.DecValue; } }

        /// <summary>
        /// Währung.
        /// </summary>
        [DisplayName("Währung")]
        public string Currency { get { return swiftLine.Currency; } }

        /// <summary>
        /// Name des Zahlungspflichtigen im Gegenkonto (Abbuchung) oder Zahlungsempfängers im Gegenkonto (Gutschrift).
        /// </summary>
        [DisplayName("Empfänger/Auftragssteller")]
        public string PayeePayerName { get { return swiftLine.PayeePayerName; } }

        /// <summary>
        /// Verwendungszweck.
        /// </summary>
        [DisplayName("Verwendungszweck")]
        public string SepaPaymtPurpose { get { return verwendungszweck; } }

        /// <summary>
        /// This gives internal callers the raw statement line for fields that this view does not
        /// expose.
        /// </summary>
        internal SwiftStatementLine StatementLine
        {
            get
            {
                return swiftLine;
            }
        }
    }
}
