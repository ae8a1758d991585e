#nullable disable
using System;
using System.Collections.Generic;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Rechnungswesen.Models.Payments;

namespace Vallalia.Fibu.Payments.UI.Models
{
    /// <summary>
    /// Eine Zeile des OPOS-Ausgleichs: ein offener Beleg mit dem dafür erfassten Zahlungs- und Skontobetrag
    /// (geschrieben aus den Aufrufern OposAusgleichEditViewModel und OposAusgleichDataItemComparer;
    /// nur die Member, die sie verwenden).
    /// </summary>
    internal class OposAusgleichDataItem
    {
        public long MandantId { get; set; }

        public long KontoId { get; set; }

        public long ZahlungsplanId { get; set; }

        /// <summary>
        /// Der Beleg mit seinem Zahlungsplan.
        /// </summary>
        public PreviewOposBeleg OposBeleg { get; set; }

        public string Belegnummer { get; set; }

        public DateTime Rechnungsdatum { get; set; }

        public DateTime Faelligkeitsdatum { get; set; }

        public DateTime Skontoziel { get; set; }

        public decimal Skontosatz { get; set; }

        public decimal SkontoMaxBetrag { get; set; }

        /// <summary>
        /// Noch offener Betrag des Belegs.
        /// </summary>
        public decimal RemainingAmount { get; set; }

        public decimal EditZahlungsbetrag { get; set; }

        public decimal EditSkontosatz { get; set; }

        public decimal EditSkontobetrag { get; set; }

        public long? EditSkontoKontoId { get; set; }

        public long? EditSteuerschluesselId { get; set; }

        /// <summary>
        /// Zahlung ist selbst aufgeteilt (<see cref="DetailsItems"/>).
        /// </summary>
        public bool UseCustomPayment { get; set; }

        public bool HasErrors { get; set; }

        public List<PaymentPreviewDetailsItem> DetailsItems { get; } = new List<PaymentPreviewDetailsItem>();
    }
}
