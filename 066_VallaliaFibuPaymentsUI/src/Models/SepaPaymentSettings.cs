/*
 * Holds the options for one SEPA payment run of a single mandant, such as payment type, execution
 * date, export path and clearing booking date, and owns the booking validation settings built for
 * that mandant.
 */
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Rechnungswesen;

using System;

namespace Vallalia.Fibu.Payments.UI.Models
{
    class SepaPaymentSettings
    {
        public SepaPaymentSettings(long mandantId)
        {
            MandantId = mandantId;
            // Validation settings are keyed by the mandant and this class's name, and skip the
            // check for an empty Kostenstelle.
            BookingValidationSettings = new BuchungMaskeSettings(mandantId, nameof(SepaPaymentSettings))
            {
                IgnoreKostenstelleEmpty = true,
            };
        }

        public long MandantId { get; }

        public int? MandantNummer { get; set; }

        public string MandantName { get; set; }

        public string CreditorIdentifier { get; set; }

        public SepaPaymentType PaymentType { get; set; }

        public string PaymentTypeName => PaymentType.GetName();

        public DateTime ExecutionDate { get; set; }

        public DateTime? ClearingBookingDate { get; set; } = DateTime.Today;

        public string ExportPath { get; set; }

        public bool UseSingleDocumentExecution { get; set; }

        public bool NegateAmount => PaymentType == SepaPaymentType.AR;

        /// <summary>
        /// Returns today when the nullable date has been set to null, although the property starts
        /// as today.
        /// </summary>
        public DateTime GetClearingBookingDate() => ClearingBookingDate ?? DateTime.Today;

        public BuchungMaskeSettings BookingValidationSettings { get; }
    }
}
